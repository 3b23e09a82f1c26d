/*
 * Shows toast prompts one at a time. ShowMessage enqueues a title and message and starts the
 * display chain unless one is already running. DoShowToasts dequeues one entry, shows it, and
 * calls itself again from that prompt's Completed event until the queue is empty. The queue and
 * flag are touched only under @lock.
 */
using System.Collections.Generic;

using Coding4Fun.Phone.Controls;

namespace ToastTest
{
    public static class ToastHelper
    {
        public class ToastMessage
        {
            public string Title { get; set; }
            public string Message { get; set; }
        }

        private static object @lock = new object();
        private static Queue<ToastMessage> toasts = new Queue<ToastMessage>();
        private static bool isShowingToasts = false;

        public static void ShowMessage(string title, string message)
        {
            lock(@lock)
            {
                toasts.Enqueue(new ToastMessage { Title = title, Message = message });
                // A running chain will reach this entry later; for example, ten quick calls show
                // Toast #0 at once and each of the rest as the previous prompt completes.
                if (isShowingToasts)
                    return;
            }

            DoShowToasts();
        }

        private static void DoShowToasts()
        {
            lock (@lock)
            {
                // An empty queue ends the chain, and the cleared flag lets the next ShowMessage
                // start a new one.
                if (toasts.Count == 0)
                {
                    isShowingToasts = false;
                    return;
                }

                isShowingToasts = true;
                var nextToast = toasts.Dequeue();
                var prompt = new ToastPrompt()
                {
                    Title = nextToast.Title,
                    Message = nextToast.Message,
                    TextOrientation = System.Windows.Controls.Orientation.Vertical,
                };

                prompt.Completed += (_, _2) =>
                    {
                        lock (@lock)
                        {
                            isShowingToasts = false;
                        }

                        DoShowToasts();
                    };

                prompt.Show();
            }
        }
    }
}
