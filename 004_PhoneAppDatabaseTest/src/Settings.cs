namespace PhoneAppDatabaseTest
{
    public enum SexEnum
    {
        Male, Female
    }

    public enum FrameSizeEnum
    {
        Small, Medium, Large
    }

    public enum MetabolismEnum
    {
        /// <summary>
        /// The values are listed in order from Cold to Hot, with Neutral in the middle.
        /// </summary>
        Cold, Cool, Neutral, Warm, Hot
    }

    /// <summary>
    /// Do you supply your steady-state or do you want Kalkalk to try and determine your steady-state 
    /// by a heuristic based on your recorded weight vs. your consumption this week, or do you want Kalkalk to use 
    /// predictions based on the Harris-Benedict's equation together with what it knows about your current weight? 
    /// </summary>
    public enum DeterminationEnum
    {
        /// <summary>
        /// Heuristic estimates steady-state from recorded weight against this week's consumption,
        /// and Predictive uses the Harris-Benedict equation.
        /// </summary>
        Heuristic, Predictive
    }
}
