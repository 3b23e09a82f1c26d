/*
 * Maps workouts and the exercises they reference to LINQ to SQL tables, with display helpers on
 * Workout. A workout's Exercise is held in an EntityRef keyed by ExerciseId, and Name falls back
 * to that exercise's name when no name of its own was set. Exercise turns a weight and a duration
 * into calories.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace CalorieWatch.Models
{
    [Table]
    public class Workout
    {
        private string _name;

        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }

        [Column(CanBeNull = false)]
        public DateTime Date { get; set; }
        /// <summary>
        /// Display-only formats, not mapped columns; the output follows the current culture, so a
        /// Monday reads as "Mon." in English.
        /// </summary>
        public string DateStampDayOfWeek { get { return Date.ToString("ddd."); } }
        public string DateStampShort { get { return Date.ToString("MMM. dd"); } }
        public string DateStampMedium { get { return Date.ToString("ddd. MM/dd/yyyy"); } }

        [Column(CanBeNull = true)]
        public string Name
        {
            get
            {
                // Order of fallback: stored name, then the linked exercise's name, then "?" so
                // bound text is never null.
                if (_name != null)
                {
                    return _name;
                }
                else if (Exercise != null && Exercise.Name != null)
                {
                    return Exercise.Name;
                }
                else
                    return "?";
            }
            set
            {
                _name = value;
            }
        }

        [Column(CanBeNull = false)]
        public int Kcal { get; set; }

        private EntityRef<Exercise> _exerciseRef = default(EntityRef<Exercise>);
        [Column(Storage = "_exerciseId", DbType = "Int")]
        public int? ExerciseId { get; set; }

        [Association(Name="FK_Workout_Exercise", Storage="_exerciseRef", ThisKey="ExerciseId", OtherKey="ID", IsForeignKey=true)]
        public Exercise Exercise
        {
            get { return _exerciseRef.Entity; }
            set { _exerciseRef.Entity = value; }
        }
    }

    [Table]
    public class Exercise
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        
        [Column(CanBeNull = false)]
        public string Name { get; set; }

        [Column(CanBeNull = false)]
        public double KcalPerLbsPerMin { get; set; }

        public int CalculateKcals(int weightInPounds, int minutes)
        {
            // Product of rate, pounds and minutes, truncated toward zero: 0.125 × 150 lb × 30 min
            // = 562.5, stored as 562.
            return (int)(KcalPerLbsPerMin * weightInPounds * minutes);
        }
    }
}
