/*
 * Holds the app's profile and meal-window preferences as static Setting objects. The static
 * constructor creates each one once, with a key string and an initial value, before any field is
 * first used. The initial values describe a baseline profile: a 2000 steady state determined by
 * heuristic, a medium frame, neutral metabolism, a height of 66 inches, male, a target weight of
 * 150, 20 percent target body fat and a weight change rate of zero.
 */
using System;
using CalorieWatch.Models;

namespace PhoneAppDatabaseTest.Models 
{
    public static class Settings
    {
        public static readonly Setting<int> SteadyState;
        public static readonly Setting<PhoneAppDatabaseTest.DeterminationEnum> DeterminedBy;
        public static readonly Setting<PhoneAppDatabaseTest.FrameSizeEnum> FrameSize;
        public static readonly Setting<PhoneAppDatabaseTest.MetabolismEnum> Metabolism;
        public static readonly Setting<int> HeightInches;
        public static readonly Setting<PhoneAppDatabaseTest.SexEnum> Sex;
        public static readonly Setting<int> TargetWeight;
        public static readonly Setting<Double> TargetBodyFat;
        public static readonly Setting<Double> WeightChangeRate;

        public static readonly Setting<TimeSpan> FirstMeal;
        public static readonly Setting<TimeSpan> LastMeal;

        static Settings()
        {
            SteadyState = new Setting<int>("SteadyState", 2000);
            DeterminedBy = new Setting<PhoneAppDatabaseTest.DeterminationEnum>("DeterminedBy", PhoneAppDatabaseTest.DeterminationEnum.Heuristic);
            FrameSize = new Setting<PhoneAppDatabaseTest.FrameSizeEnum>("FrameSize", PhoneAppDatabaseTest.FrameSizeEnum.Medium);
            Metabolism = new Setting<PhoneAppDatabaseTest.MetabolismEnum>("Metabolism", PhoneAppDatabaseTest.MetabolismEnum.Neutral);
            HeightInches = new Setting<int>("HeightInches", 66);
            Sex = new Setting<PhoneAppDatabaseTest.SexEnum>("Sex", PhoneAppDatabaseTest.SexEnum.Male);
            TargetWeight = new Setting<int>("TargetWeight", 150);
            TargetBodyFat = new Setting<Double>("TargetBodyFat", 20.0);
            WeightChangeRate = new Setting<Double>("WeightChangeRate", 0.0);

            // These two are stored under the keys WakeupTime and LastMealTime, which differ from
            // the field names. Their initial values give a twelve-hour span from 6:30 to 18:30.
            FirstMeal = new Setting<TimeSpan>("WakeupTime", new TimeSpan(6, 30, 0));
            LastMeal = new Setting<TimeSpan>("LastMealTime", new TimeSpan(18, 30, 0));
        }
    }
}
