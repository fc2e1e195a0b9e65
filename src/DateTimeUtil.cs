using System;

public class DateTimeUtil {
	public DateTimeUtil(){
	}

	/**
	 *  计算时间截
	*/
	public static int GetTimeStamp(DateTime time){
		return ConvertDateTimeToInt(time);
	}
	
	public static int GetTimeStampNow() {
		return ConvertDateTimeToInt(DateTime.Now);
	}
	
	/**
	* 将c# DateTime时间格式转换为Unix时间截格式
	* 
	* time:要转换的时间
	*/
	public static int ConvertDateTimeToInt(DateTime time) {
		DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
		// Both sides are in local time, so the result is seconds since the local-time epoch; ticks
		// are 100 ns, hence the divide by TicksPerSecond. The int cast wraps after 2038.
		long t = (time.Ticks-startTime.Ticks)/TimeSpan.TicksPerSecond;
		return (int)t;
	}
	
	/*
	* 将Unix时间截格式转换成c# DateTime格式
	* 
	* time:要转换的时间戮
	* return:DateTime
	*/
	private DateTime ConvertStringToDateTime(string timeStamp) {
		DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
		// Appending "0000000" multiplies seconds by 10,000,000 to get 100 ns ticks, e.g. "60" becomes
		// 600000000 ticks, one minute.
		long lTime = long.Parse(timeStamp+ "0000000");
		TimeSpan toNow = new TimeSpan(lTime);
		return dtStart.Add(toNow);
	}

	/// <summary>
	/// convert long to string 20:22:01
	/// </summary>
	/// <param name="cdTime"></param>
	/// <returns></returns>
	public static string TranslateTimeToString(long cdTime)
	{
		// Hours wrap at a day: 90061 seconds gives "01:01:01", the whole day is dropped.
		int hour = (int)(cdTime % 86400) / 3600;
		int minute = (int)(cdTime % 3600) / 60;
		int second = (int)(cdTime % 60);
		string strTime = string.Format("{0:00}:{1:00}:{2:00}", hour, minute, second);
		return strTime;
	}

}
