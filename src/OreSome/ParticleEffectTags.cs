namespace OreSome
{
    /// <summary>
    /// Names for the mode numbers of ExtendedParticleEffect.Trigger.
    /// </summary>
    public enum ParticleEffectTags
    {
        // The mode BouncerBot triggers its shield overcharge effect with.
        Overcharge = 7
    }
}
