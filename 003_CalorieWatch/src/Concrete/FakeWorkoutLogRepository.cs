/*
 * In-memory implementation of the workout log repository, seeded with a fixed catalogue of 39
 * exercises and an initially empty workout list. Both lists are static, so every instance reads
 * and writes the same data for the life of the process. The first constructor call seeds them, and
 * later calls leave them untouched. Callers query through the two IQueryable properties and change
 * workouts through Save and Delete. Because the queryables wrap the live lists, a query run after
 * a Save or Delete sees the change, and nothing is written anywhere, so the data is lost when the
 * process ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalorieWatch.Abstract;
using CalorieWatch.Models;

namespace CalorieWatch.Concrete
{
    public class FakeWorkoutLogRepository : IWorkoutLogRepository
    {
        /// <summary>
        /// Static and shared by all instances; it is created in the constructor alongside the
        /// exercise list, so it exists once any instance has been built.
        /// </summary>
        private static IList<Workout> _fakeWorkoutList;
        /// <summary>
        /// Also acts as the seeded flag: the constructor fills both lists only while this is null.
        /// </summary>
        private static IList<Exercise> _fakeExerciseList;

        public IQueryable<Workout> WorkoutList
        {
            // AsQueryable wraps the current list rather than a snapshot, so a query enumerated
            // later reflects any Save or Delete made in between.
            get { return _fakeWorkoutList.AsQueryable(); }
        }

        public IQueryable<Exercise> ExerciseList
        {
            get { return _fakeExerciseList.AsQueryable(); }
        }

        public FakeWorkoutLogRepository()
        {
            // Only the first construction seeds; later instances reuse the existing lists and so
            // keep workouts saved through earlier instances.
            if (_fakeExerciseList == null)
            {
                var exerciseList = new List<Exercise>();

                // IDs run from 1 to 39 in list order with no gaps, and each entry's
                // KcalPerLbsPerMin is a fixed rate stored exactly as written here.
                exerciseList.Add(new Exercise { ID = 1, Name = "Aerobics", KcalPerLbsPerMin = 0.045 });
                exerciseList.Add(new Exercise { ID = 2, Name = "Ballet", KcalPerLbsPerMin = 0.038 });
                exerciseList.Add(new Exercise { ID = 3, Name = "Baseball", KcalPerLbsPerMin = 0.039 });
                exerciseList.Add(new Exercise { ID = 4, Name = "Basketball", KcalPerLbsPerMin = 0.045 });
                exerciseList.Add(new Exercise { ID = 5, Name = "Bicycling", KcalPerLbsPerMin = 0.049 });
                exerciseList.Add(new Exercise { ID = 6, Name = "Canoeing", KcalPerLbsPerMin = 0.045 });
                exerciseList.Add(new Exercise { ID = 7, Name = "Dancing", KcalPerLbsPerMin = 0.038 });
                exerciseList.Add(new Exercise { ID = 8, Name = "Football", KcalPerLbsPerMin = 0.061 });
                exerciseList.Add(new Exercise { ID = 9, Name = "Frisbee", KcalPerLbsPerMin = 0.024 });
                exerciseList.Add(new Exercise { ID = 10, Name = "Handball", KcalPerLbsPerMin = 0.078 });
                exerciseList.Add(new Exercise { ID = 11, Name = "Hiking", KcalPerLbsPerMin = 0.046 });
                exerciseList.Add(new Exercise { ID = 12, Name = "Horseback Riding", KcalPerLbsPerMin = 0.032 });
                exerciseList.Add(new Exercise { ID = 13, Name = "Ice Hockey", KcalPerLbsPerMin = 0.052 });
                exerciseList.Add(new Exercise { ID = 14, Name = "Ice Skating", KcalPerLbsPerMin = 0.046 });
                exerciseList.Add(new Exercise { ID = 15, Name = "Jogging", KcalPerLbsPerMin = 0.075 });
                exerciseList.Add(new Exercise { ID = 16, Name = "Karate", KcalPerLbsPerMin = 0.049 });
                exerciseList.Add(new Exercise { ID = 17, Name = "Lacrosse", KcalPerLbsPerMin = 0.052 });
                exerciseList.Add(new Exercise { ID = 18, Name = "Racquetball", KcalPerLbsPerMin = 0.049 });
                exerciseList.Add(new Exercise { ID = 19, Name = "Rafting", KcalPerLbsPerMin = 0.04 });
                exerciseList.Add(new Exercise { ID = 20, Name = "Rollerblading", KcalPerLbsPerMin = 0.053 });
                exerciseList.Add(new Exercise { ID = 21, Name = "Jump Rope", KcalPerLbsPerMin = 0.076 });
                exerciseList.Add(new Exercise { ID = 22, Name = "Rowing", KcalPerLbsPerMin = 0.080 });
                exerciseList.Add(new Exercise { ID = 23, Name = "Rugby", KcalPerLbsPerMin = 0.076 });
                exerciseList.Add(new Exercise { ID = 24, Name = "Skiing, X-Country", KcalPerLbsPerMin = 0.061 });
                exerciseList.Add(new Exercise { ID = 25, Name = "Skiing, Alpine", KcalPerLbsPerMin = 0.049 });
                exerciseList.Add(new Exercise { ID = 26, Name = "Soccer", KcalPerLbsPerMin = 0.052 });
                exerciseList.Add(new Exercise { ID = 27, Name = "Spinning", KcalPerLbsPerMin = 0.053 });
                exerciseList.Add(new Exercise { ID = 28, Name = "Stairclimbing", KcalPerLbsPerMin = 0.068 });
                exerciseList.Add(new Exercise { ID = 29, Name = "Surfing", KcalPerLbsPerMin = 0.023 });
                exerciseList.Add(new Exercise { ID = 30, Name = "Swimming, fun", KcalPerLbsPerMin = 0.032 });
                exerciseList.Add(new Exercise { ID = 31, Name = "Swimming, laps", KcalPerLbsPerMin = 0.080 });
                exerciseList.Add(new Exercise { ID = 32, Name = "TaiChi", KcalPerLbsPerMin = 0.030 });
                exerciseList.Add(new Exercise { ID = 33, Name = "Tennis, Singles", KcalPerLbsPerMin = 0.061 });
                exerciseList.Add(new Exercise { ID = 34, Name = "Tennis, Doubles", KcalPerLbsPerMin = 0.038 });
                exerciseList.Add(new Exercise { ID = 35, Name = "Volleyball", KcalPerLbsPerMin = 0.023 });
                exerciseList.Add(new Exercise { ID = 36, Name = "Walking", KcalPerLbsPerMin = 0.033 });
                exerciseList.Add(new Exercise { ID = 37, Name = "Water Skiing", KcalPerLbsPerMin = 0.048 });
                exerciseList.Add(new Exercise { ID = 38, Name = "Weight Training", KcalPerLbsPerMin = 0.023 });
                exerciseList.Add(new Exercise { ID = 39, Name = "Yoga", KcalPerLbsPerMin = 0.030 });
                
                // Both lists are assigned together after the exercise list is complete, so the
                // null check above also guards the workout list.
                _fakeExerciseList = exerciseList;
                _fakeWorkoutList = new List<Workout>();
            }
        }

        public void Save(Workout workout)
        {
            // Contains uses Workout's equality, so a workout already in the list is not added a
            // second time, and in that case nothing else happens.
            if (!_fakeWorkoutList.Contains(workout))
            {                
                _fakeWorkoutList.Add(workout);
            }
        }

        public void Delete(Workout workout)
        {
            // Deleting a workout that is not in the list does nothing; Remove takes only the first
            // equal entry, and Save keeps equal duplicates out.
            if (_fakeWorkoutList.Contains(workout))
            {
                _fakeWorkoutList.Remove(workout);
            }
        }
    }
}
