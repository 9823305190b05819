/*
 * A moving average over time: push stamps each value with Time.time, and get drops values older
 * than the window before averaging the rest.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Filters {
    // The mean of the data pushed in the last `window` seconds.
    public class TimedFIR : Filter {
        readonly double window;
        readonly Queue<KeyValuePair<float, double>> data = new Queue<KeyValuePair<float, double>>();

        public TimedFIR(double window) {
            this.window = window;
        }

        public void push(double datum) {
            data.Enqueue(new KeyValuePair<float, double>(Time.time, datum));
        }

        public double get() {
            // With a window of 1, values 2 at 0.0 and 4 at 0.8, get at 1.5 drops the first and
            // returns 4; with nothing left it returns 0.
            while (data.Count > 0 && Time.time - data.Peek().Key > window)
                data.Dequeue();
            return data.Count == 0 ? 0 : data.Average(d => d.Value);
        }

        public void reset(double init) {
            data.Clear();
            push(init);
        }
    }
}
