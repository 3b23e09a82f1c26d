/*
 * Keeps the workout lists shown by the log page and the calorie totals derived from them. Workouts
 * and exercises are loaded from a repository into observable collections, with workouts split at
 * seven days before today into a recent list and an older list. Saving goes through the repository
 * and reloads both lists; deleting goes through the repository and drops the entry from the recent
 * list only. DailyTotal and BonusKcal are computed on each read, so every change to the recent
 * list is followed by change notices for both.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using CalorieWatch.Abstract;
using CalorieWatch.Models;

namespace CalorieWatch.ViewModels
{
    public class WorkoutViewModel : BaseINotifyPropertyChanged
    {
        private const string ConnectionString = "isostore:/CalorieWatchDB.sdf";

        private ObservableCollection<Workout> _workoutList;
        private ObservableCollection<Exercise> _exerciseList;

        public ObservableCollection<Workout> _recentWorkoutList;

        private IWorkoutLogRepository _workoutLogRepository;
        public IWorkoutLogRepository WorkoutLogRepository { get => _workoutLogRepository; set => _workoutLogRepository = value; }

        public ObservableCollection<Workout> WorkoutList
        {
            get { return _workoutList; }
            set
            {
                _workoutList = value;
                this.NotifyPropertyChanged("WorkoutList");
            }
        }

        public ObservableCollection<Exercise> ExerciseList
        {
            get { return _exerciseList; }
            set
            {
                _exerciseList = value;
                this.NotifyPropertyChanged("ExerciseList");
            }
        }

        public ObservableCollection<Workout> RecentWorkoutList
        {
            get { return _recentWorkoutList; }
            set
            {
                _recentWorkoutList = value;
                this.NotifyPropertyChanged("RecentWorkoutList");
                // The totals depend on this list, so bindings to them must refresh when it is
                // replaced.
                this.NotifyPropertyChanged("DailyTotal");
                this.NotifyPropertyChanged("BonusKcal");
            }
        }

        public int BonusKcal
        {
            // Share of today's total set by BonusPercent, computed in double and truncated: 455
            // kcal at 50 gives 227.5, returned as 227.
            get { return (int)(DailyTotal * Settings.BonusPercent.Value / 100d); }
        }
        public int DailyTotal
        {
            // Only entries dated today count; the time part of each Date is dropped before
            // comparing.
            get { return (from w in RecentWorkoutList where w.Date.Date == DateTime.Today select w.Kcal).Sum(); }
        }

        public WorkoutViewModel()
        {
            WorkoutLogRepository = new Concrete.FakeWorkoutLogRepository();

            // The collections must exist before the populate calls below, which clear and refill
            // them.
            WorkoutList = new ObservableCollection<Workout>();
            RecentWorkoutList = new ObservableCollection<Workout>();
            ExerciseList = new ObservableCollection<Exercise>();

            this._PopulateExerciseList(WorkoutLogRepository.ExerciseList);
            this._PopulateWorkoutList(WorkoutLogRepository.WorkoutList);
        }
        
        private void _PopulateExerciseList(IQueryable<Exercise> exerciseList)
        {
            ExerciseList.Clear();
            foreach (var exercise in from d in exerciseList orderby d.Name select d)
                ExerciseList.Add(exercise);
        }

        private void _PopulateWorkoutList(IQueryable<Workout> workoutList)
        {
            var sevenDaysAgo = DateTime.Today.AddDays(-7);

            // Cleared and refilled rather than replaced, because the page binds ItemsSource to
            // these exact instances once in its constructor.
            WorkoutList.Clear();
            foreach (var workout in from w in workoutList where w.Date < sevenDaysAgo orderby w.Date descending select w)
                WorkoutList.Add(workout);

            RecentWorkoutList.Clear();
            // Entries from seven days ago onward, including any future dates, go here, newest
            // first.
            foreach (var recentWorkout in from w in workoutList where w.Date >= sevenDaysAgo orderby w.Date descending select w)
                RecentWorkoutList.Add(recentWorkout);

            this.NotifyPropertyChanged("DailyTotal");
            this.NotifyPropertyChanged("BonusKcal");
        }

        public void SaveWorkoutEntry(Workout workoutEntry)
        {
            WorkoutLogRepository.Save(workoutEntry);
            this._PopulateWorkoutList(WorkoutLogRepository.WorkoutList);
        }

        public void DeleteWorkoutEntry(Workout workoutEntry)
        {
            WorkoutLogRepository.Delete(workoutEntry);
            _recentWorkoutList.Remove(workoutEntry);
            this.NotifyPropertyChanged("DailyTotal");
            this.NotifyPropertyChanged("BonusKcal");
        }
    }
}
