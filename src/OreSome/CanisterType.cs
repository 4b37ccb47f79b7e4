/*
 * Four canister kinds, numbered 0 (Ore) to 3 (Beacon) in declaration order.
 */
namespace OreSome
{
    public enum CanisterType
    {
        Ore,
        Message,
        Special,
        Beacon
    }
}
