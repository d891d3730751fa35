/*
 * Lazy singleton whose first access starts a Device timer that fires every 15 seconds and runs the
 * current Action; the callback returns true, so the timer keeps repeating, and only one Action is
 * held at a time.
 */
using System;
using Xamarin.Forms;

namespace GARDEVIK.Models
{
    public class Timer
    {

        private static Timer _timer;

        private Timer()
        {
            Device.StartTimer(TimeSpan.FromSeconds(15), () =>
            {
                Tick();
                return true;
            });
        }

        public static Timer Instance
        {
            get
            {
                if (_timer == null)
                {
                    _timer = new Timer();
                }
                return _timer;
            }
        }

        public Action Action { get; set; }


        private void Tick()
        {
            Action?.Invoke();
        }
    }
}
