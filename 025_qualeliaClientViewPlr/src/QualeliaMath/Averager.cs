/*
 * Keeps a running sum and count of added values so their mean can be read; with nothing added, the
 * average is 0.0/0, which is NaN.
 */
namespace qualelia.Client.View.Plr.QualeliaMath
{
    class Averager
    {
        int count = 0;
        double total = 0;

        public void Add(double value)
        {
            total += value;
            count++;
        }

        public double GetAverage()
        {
            return (total / count);
        }

        public double GetTotal()
        {
            return total;
        }

        public int GetCount()
        {
            return count;
        }
    }
}
