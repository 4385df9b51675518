/*
 * Static wrappers over the Flurry Android plugin that start a session with logging off and record
 * named events, optionally with string parameters.
 */
using System.Collections.Generic;

public class FlurryHelper  {

	public static void StartSession(string appId) {
		FlurryAndroid.onStartSession(appId,false,false);
		FlurryAndroid.setLogEnabled(false);
		
	}

	public static void LogEvent(string eventName) {
		FlurryAndroid.logEvent(eventName);
	}
	/// <summary>
	/// Reads properties as key, value pairs: ("level","3") gives {level: 3}. An odd count or a
	/// repeated key throws.
	/// </summary>
	public static void LogEvent(string eventName, params string[] properties) {

		Dictionary<string,string> map = new Dictionary<string, string>();
		for(int i = 0; i < properties.Length; i+=2) {
			map.Add(properties[i],properties[i+1]);
		}
		FlurryAndroid.logEvent(eventName,map);
	}
	public static void LogEvent(string eventName, Dictionary<string,string> pars) {
		FlurryAndroid.logEvent(eventName, pars);
	}
}
