/*
 * Supplies a UTC timestamp read from a network time server over TCP, falling back to the device
 * clock when that fails, and measures real time spent paused. PollForOnlineTime refreshes the
 * stored date that GetTimeStamp and GetTimeDifference read. Until a poll has run, those return the
 * device time captured when the component was created.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using System.IO;
using System.Globalization;

public class BattlestonesTime : MonoBehaviour {

    private bool hasGottenOnlineTime;
	private float timeAtPause;
    private DateTime onlineDate = DateTime.UtcNow;
    public string timeServer = "time.nist.gov";
    
	// Use this for initialization
	void Start () {
	}

    private DateTime GetDummyDate()
    {
       return DateTime.UtcNow;
    }

    /// <summary>
    /// Blocks the caller for the connect and the read, with reads timing out after 5000 ms.
    /// Characters 7 through 23 of the reply are parsed as a UTC date with a two-digit year. Any
    /// exception leaves date as the device's UtcNow and hasGottenOnlineTime false.
    /// </summary>
    private void GetOnlineDate()
    {
        DateTime date = DateTime.UtcNow;
        hasGottenOnlineTime = false;

        try
        {
            TcpClient client = new TcpClient(timeServer, 13);
            client.ReceiveTimeout = 5000;

            using (StreamReader reader = new StreamReader(client.GetStream()))
            {
                string response = reader.ReadToEnd();
                string utcDateTimeString = response.Substring(7, 17);
                date = DateTime.ParseExact(utcDateTimeString, "yy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
            }
            hasGottenOnlineTime = true;
        }
        catch
        {
        }

        this.onlineDate = date;
    }

	public void LockTimeAtPause()
	{
		timeAtPause = Time.realtimeSinceStartup;
	}

	public float GetPausedDuration()
	{
		return Time.realtimeSinceStartup - timeAtPause;
	}
    
    public bool PollForOnlineTime()
    {
        GetOnlineDate();

        return hasGottenOnlineTime;
    }

    public DateTime GetTimeStamp()
    {
        return onlineDate;
    }

    public DateTime GetTimeStamp(int toMinusInMinutes)
    {
        return this.onlineDate.AddMinutes(-toMinusInMinutes);
    }

    /// <summary>
    /// Whole minutes from previousDateTime to the stored date, truncated toward zero: 90.7 minutes
    /// gives 90, and a later previousDateTime gives a negative result.
    /// </summary>
    public int GetTimeDifference(DateTime previousDateTime)
    {
        TimeSpan timeDif = this.onlineDate.Subtract(previousDateTime);
        return (int)timeDif.TotalMinutes;
    }
}
