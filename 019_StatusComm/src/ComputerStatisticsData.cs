/*
 * Keeps allowed and blocked counts for one computer, keyed by port, by device category and by
 * 10-minute time buckets. The constructor builds the bucket list from a time range.
 * AddTimeStatistic adds counts to one bucket, and GetTimeStatisticsIntervals copies the buckets
 * out as parallel arrays, up to the current time. All access to the bucket list locks on the list
 * itself. Nothing here fills the port or category dictionaries; their properties return the live
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace StatusComm
{
  public class ComputerStatisticsData
  {
    private string computerName;

    //Statistics per port (communication paths)
    Dictionary<ConectivityPorts, StatisticData> portStatistics;

    //Statistics per device category (DeviceCategories enum)
    Dictionary<DeviceCategories, StatisticData> deviceCategoriesStatistics;

    //Statistics per time interval (10 minutes)
    List<TimeStatistics> timeStatistics;


    public ComputerStatisticsData(DateTime min, DateTime max)
    {
      this.portStatistics = new Dictionary<ConectivityPorts, StatisticData>();
      this.deviceCategoriesStatistics = new Dictionary<DeviceCategories, StatisticData>();
      this.timeStatistics = new List<TimeStatistics>();
      this.RebuildTimeStatistics(min, max);
    }

    /// <summary>
    /// Each stamp closes a bucket spanning the 10 minutes before it. For example, min 12:00 and max
    /// 12:25 give stamps 12:00, 12:10 and 12:20, then 12:35 from the extra add. If max is before
    /// min, only the extra stamp is added, so the list is never empty.
    /// </summary>
    public void RebuildTimeStatistics(DateTime min, DateTime max)
    {
      lock(this.timeStatistics)
      {
        this.timeStatistics.Clear();

        //Fill in time statistics list (every 10 minutes)
        for(DateTime i=min; i <= max; i = i.AddMinutes(10))
        {
          this.timeStatistics.Add(new TimeStatistics(i, new StatisticData()));
        }

        //Add one more element 
        this.timeStatistics.Add(new TimeStatistics(max.AddMinutes(10), new StatisticData()));
      }
    }

    public string ComputerName
    {
      get { return this.computerName; }
      set { this.computerName = value; }
    }

    public Dictionary<ConectivityPorts, StatisticData> PortStatistics
    {
      get { return this.portStatistics; }
    }

    public Dictionary<DeviceCategories, StatisticData> DeviceCategoriesStatistics
    {
      get { return this.deviceCategoriesStatistics; }
    }

    /// <summary>
    /// An unknown port gets a new zero entry that is not stored, so changes made to it are lost. A
    /// known port returns the stored object itself.
    /// </summary>
    public StatisticData GetPortStatisticData(ConectivityPorts port)
    {
      StatisticData data = new StatisticData();

      if(this.portStatistics.ContainsKey(port))
      {
        data = this.portStatistics[port];
      }

      return data;
    }

    /// <summary>
    /// Works like the port lookup, but keyed by category.
    /// </summary>
    public StatisticData GetCategoryStatisticData(DeviceCategories category)
    {
      StatisticData data = new StatisticData();

      if (this.deviceCategoriesStatistics.ContainsKey(category))
      {
        data = this.deviceCategoriesStatistics[category];
      }

      return data;
    }

    /// <summary>
    /// Index 0 is always present because every rebuild adds at least one bucket.
    /// </summary>
    public void AddTimeStatistic(DateTime time, int allowed, int blocked)
    {
      if(time < this.timeStatistics[0].TimeStamp.AddMinutes(-10))
      {
        return;
      }

      lock(this.timeStatistics)
      {
        for (int i = 0; i < this.timeStatistics.Count; i++)
        {
          // A time goes into the first bucket where stamp minus 10 minutes < time <= stamp. With
          // stamps 12:00 and 12:10, 12:05 counts toward 12:10. A time later than the last stamp
          // matches no bucket and is dropped.
          if (this.timeStatistics[i].TimeStamp.AddMinutes(-10) < time && time <= this.timeStatistics[i].TimeStamp)
          {
            this.timeStatistics[i].StatisticData.Allowed += allowed;
            this.timeStatistics[i].StatisticData.Blocked += blocked;
            break;
          }
        }
      }
    }

    /// <summary>
    /// The three arrays line up by index. The first bucket stamped after the current time is still
    /// included, with the current time as its time, and every bucket after it is left out.
    /// </summary>
    public void GetTimeStatisticsIntervals(out DateTime[] timeIntervals, out int[] allowed, out int[] blocked)
    {
      List<DateTime> timeList = new List<DateTime>();
      List<int> allowedList = new List<int>();
      List<int> blockedList = new List<int>();

      lock(this.timeStatistics)
      {
        for (int i = 0; i < this.timeStatistics.Count; i++)
        {
          allowedList.Add(this.timeStatistics[i].StatisticData.Allowed);
          blockedList.Add(this.timeStatistics[i].StatisticData.Blocked);
          if (this.timeStatistics[i].TimeStamp <= DateTime.Now)
          {
            timeList.Add(this.timeStatistics[i].TimeStamp);
          }
          else
          {
            timeList.Add(DateTime.Now);
            break;
          }
        }
      }

      timeIntervals = timeList.ToArray();
      allowed = allowedList.ToArray();
      blocked = blockedList.ToArray();
    }
  }

  public class TimeStatistics
  {
    public DateTime TimeStamp;
    public StatisticData StatisticData;

    public TimeStatistics()
    {
    }

    public TimeStatistics(DateTime timeStamp, StatisticData data)
    {
      this.TimeStamp = timeStamp;
      this.StatisticData = data;
    }
  }

  /// <summary>
  /// Total is computed from the two counters each time it is read.
  /// </summary>
  public class StatisticData
  {

    public int Allowed;
    public int Blocked;

    public StatisticData() 
    {
      this.Allowed = 0;
      this.Blocked = 0;
    }

    public StatisticData(int allowed, int blocked)
    {
      this.Allowed = allowed;
      this.Blocked = blocked;
    }

    public int Total
    {
      get { return (this.Allowed + this.Blocked); }
    }

    public override string ToString()
    {
      return string.Format("Allowed: {0} Blocked: {1}", this.Allowed, this.Blocked);
    }
  }

}
