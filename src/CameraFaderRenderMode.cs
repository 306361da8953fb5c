    /// <summary>
    /// Chooses how IsTemporaryCameraStill judges stillness: compared, always, or never.
    /// </summary>
    public enum CameraFaderRenderMode
    {
        Undefined,
        Passive,
        Active
    }
