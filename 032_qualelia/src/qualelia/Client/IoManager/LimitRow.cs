/*
 * One row of a limit profile's table, bound to the statistic value at index Order. Limit reads a
 * stored value of zero or less as 0, and writing zero or less stores -1, so writing 0 and reading
 * it back gives 0. Unit is "%" only for profiles of the value type, otherwise empty.
 */
using qualelia.Client;
using qualelia.Processing.SignalOperations;
using cytaRio.Shared.PQU;
using System;

namespace qualelia.Client.IoManager
{
    class LimitRow
    {
        private int order;
        private Limitprofile limitProfile;

        public LimitRow(int order, Limitprofile limitProfile)
        {
            this.order = order;
            this.limitProfile = limitProfile;
        }

        public string Unit
        {
            get
            {
                if(limitProfile.LimitProfileType != PQULimitProfileType.value)
                {
                    return String.Empty;
                }
                return "%";
            }
        }

        public int Order { get { return order; } }

        public double Limit
        {
            get
            {
                // With no statistic object the row reads as 0 and writes are ignored.
                var statistics = limitProfile.Statistic;
                if (statistics != null)
                {
                    double limit = statistics.GetValueOfStatistic(order);
                    if (limit <= 0)
                    {
                        return 0;
                    }
                    return limit;
                }
                return 0;
            }
            set
            {
                var statistics = limitProfile.Statistic;
                if (statistics != null)
                {
                    if (value <= 0)
                    {
                        statistics.SetValueOfStatistic(order, -1);
                    }
                    else
                    {
                        statistics.SetValueOfStatistic(order, value);
                    }
                }
            }
        }
    }
}
