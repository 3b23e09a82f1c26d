/*
 * Workout store contract: queryable workouts and exercises, plus save and delete for workouts,
 * used by the view model.
 */
using System.Linq;
using CalorieWatch.Models;

namespace CalorieWatch.Abstract
{
    public interface IWorkoutLogRepository
    {
        IQueryable<Workout> WorkoutList { get; }
        IQueryable<Exercise> ExerciseList { get; }

        void Save(Workout workout);
        void Delete(Workout workout);
    }
}
