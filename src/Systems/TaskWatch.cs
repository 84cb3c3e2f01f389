/*
 * Logs elapsed times for a named task. Start records the start time, each Report logs the time
 * since the previous Report or Start, and Stop logs the total since Start.
 */
using System;
using UnityEngine;
using System.Text;

namespace CalmeZo.Systems
{
    public class TaskWatch
    {
        private DateTime start;

        private DateTime lastPoint;

        private string taskName;

        public TaskWatch(string taskName)
        {
            this.taskName = taskName;
        }

        public void Start()
        {
            // Must run before Report or Stop, because both measure from the times set here.
            this.start = DateTime.Now;
            this.lastPoint = this.start;
        }

        public void Report(string pointName)
        {
            DateTime currentPoint = DateTime.Now;
            StringBuilder sb = new StringBuilder();
            // The whole interval in milliseconds, so 1.2 seconds logs as 1200.
            sb.Append("任务(").Append(this.taskName).Append(")节点:").Append(pointName).Append(" 耗时:")
                .Append((currentPoint - this.lastPoint).TotalMilliseconds);

            // Moving the mark makes each report a split rather than a running total.
            lastPoint = currentPoint;
            Debug.Log(sb.ToString());
        }

        public void Stop()
        {
            TimeSpan cost = DateTime.Now-this.start;
            // Same as above: the total time in milliseconds.
            Debug.Log("任务("+this.taskName+")耗时:"+cost.TotalMilliseconds);
        }



    }
}
