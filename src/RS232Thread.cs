/*
 * Runs a background timer thread that raises RsThreadArrived once per period, halfway through it,
 * while StartStop and SetState are both true. Connect starts the thread, and Disconnect clears
 * StartStop, asks the loop to end and waits for it. The event runs on the worker thread, not the
 * UI thread.
 */
using System.Threading;
using System.Windows.Forms;

namespace ShineNET
{
    public delegate void RSThreadHandler();
    public class RS232Thread
    {
        public event RSThreadHandler RsThreadArrived;
        Thread rs232Thread;

        //退出控制变量
        volatile bool _shouldEnd;
        //启动控制变量
        volatile bool _shouldStart;
        volatile bool _funcTink;

        int ThreadSleepT;
        public int ThreadTime
        {
            get { return ThreadSleepT / 1000; }
            // Values outside 2 to 600 seconds are ignored; the period is kept in milliseconds.
            set { if (value >= 2 && value <= 600) ThreadSleepT = value * 1000; }
        }
        public bool SetState//当前通信，读取状态
        {
            get { return _funcTink; }
            set { _funcTink = value; }
        }

        public RS232Thread()
        {
            _shouldEnd = false;
            _shouldStart = false;
            _funcTink = true;
            ThreadSleepT = 2000;
          
            // A Thread can be started only once, so Connect can be called once per instance.
            rs232Thread = new Thread(new ThreadStart(ThreadFunction));
        }

        public void Connect()
        {
            _shouldEnd = false;
            _shouldStart = false;
            rs232Thread.Start();
        }

        public bool StartStop
        {
            get { return _shouldStart; }
            set { _shouldStart = value; }
        }

        public void Disconnect()
        {
            if (rs232Thread.IsAlive)
            {
                _shouldStart = false;
                _shouldEnd = true;
                // The sleeps are not interrupted, so Join can wait up to one full period before
                // the loop sees _shouldEnd.
                rs232Thread.Join();
            }
        }

        private void ThreadFunction()
        {
            while (!_shouldEnd)
            {
                Thread.Sleep(ThreadSleepT/2);
                // Both flags are read at the midpoint, so setting SetState false pauses events
                // without stopping the thread.
                if (_shouldStart&&_funcTink) RsThreadArrived();
                Thread.Sleep(ThreadSleepT/2);
            }
        }
    }
}
