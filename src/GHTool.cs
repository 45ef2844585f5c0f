using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using MiniJSON;//have to include this to use the json deserialize and serialize function

public class GHTool : MonoBehaviour
{
	private static Dictionary<Enum, string> enumStringCache = new Dictionary<Enum, string>();
	private static Dictionary<Type, Dictionary<string, object>> enumCache = new Dictionary<Type, Dictionary<string, object>>();

	public static string[]  ParseRow(string input) 
	{
		// Only the first 250 fields are kept. A row with more fields throws IndexOutOfRange, and
		// unused slots stay null.
		string[] arOutput = new string[250];
		string[] arInput = input.Split (',');
		bool inQuotes = false;
		string tmpStr = string.Empty;
		int cnt = 0;

		for (int i = 0; i < arInput.Length; i++) 
		{
			//check to see if we're in quotes
			if (!inQuotes) 
			{
				//means there's a hanging comma
				if(arInput[i].Equals(string.Empty))
				{
					tmpStr = string.Empty;
				}
				
				//else if it starts with a quotation we're now in quotes
				else if (arInput[i].Substring(0,1).Equals("\"")) 
				{
					//check to see if we just have an empty string wrapped in quotes
					if(arInput[i].Length > 1 && arInput[i].Substring(arInput[i].Length-1,1) == "\"" )
					{
						tmpStr = arInput[i].Substring(1,arInput[i].Length-2);
					}
					else
					{
						inQuotes = true;
						tmpStr =  arInput[i].Substring(1);
					}
				} 
				else 
				{
					tmpStr =  arInput[i];
				}
			} 
			else 
			{
				//an empty string is a comma inside the quotes
				if(arInput[i].Equals(string.Empty))
				{
					tmpStr += ",";
				}
				else if (arInput[i].Substring(arInput[i].Length-1,1) == "\"") 
				{
					inQuotes = false;
					tmpStr += "," + arInput[i].Substring(0,arInput[i].Length-1);
				} 
				else 
				{
					tmpStr += "," + arInput[i];
				}
			}

			// A field is stored only once its closing quote has been seen. An unclosed quote drops
			// the rest of the row.
			if (!inQuotes) 
			{
				arOutput[cnt] = tmpStr;
				cnt++;
			}
		}
		return arOutput;
	}

	//It will Convert enum to string
	public static string GetEnumString(object value)
	{
		if (value.GetType().IsEnum)
		{
			return GetEnumString((Enum)value);
		}
		else
		{
			Debug.LogError("<"+value+"> is not an enum.");
			return value.ToString();
		}
	}

	//It will save value from cache if it exists else it will convert Enum to string
	public static string GetEnumString(Enum value)
	{
		// The cache has no bound and lives for the whole app, keyed by the enum value.
		if(enumStringCache.ContainsKey(value))
		{
			return enumStringCache[value];
		}
		string strName = Enum.GetName(value.GetType(), value);
		enumStringCache[value] = strName;
		
		return strName;
	}
	
	//It will convert string to enum
	public static T GetEnum<T>(string value)
	{
		Type enumType = typeof(T);
		T convertedEnum = default(T);
		
		// The cache is filled only on success, so a bad value is parsed again and logged on every
		// call.
		if(enumCache.ContainsKey(enumType) && enumCache[enumType] != null && enumCache[enumType].ContainsKey(value))
		{
			return (T)(enumCache[enumType][value]);
		}
		
		try
		{   
			object enumValue = Enum.Parse(enumType, value);
			if(enumValue != null)
			{
				convertedEnum = (T)enumValue;
				
				if(!enumCache.ContainsKey(enumType))
				{
					enumCache[enumType] = new Dictionary<string, object>();
				}
				
				enumCache[enumType][value] = convertedEnum;
			}
		}
		catch (Exception e)
		{
			Debug.LogError("Failed to convert <" + value + "> to " + enumType);
		}
		// On failure this returns default(T), which is the enum's zero value.
		return convertedEnum;
	}

	//[NOTE]Use it after require desired field from json else it will allot wrong modified value to your required field e.g StringValue is a required field
	//This function need to call inside TryCatch block
	public static bool TryConvert<T>(object obj, out T converted)  
	{   
		//This will Enum put it on top as if T(type field value) is required field then there is no Need of doing anything extra
		if(obj is T)
		{
			converted = (T) obj;
			return true;
		}
		
		converted = default(T);
		
		try  
		{
			if (typeof(T).IsEnum)
				converted = (T) Enum.Parse(typeof(T), obj.ToString()); 
			else 
				converted = (T) Convert.ChangeType(obj, typeof(T));
		}  
		catch(Exception e)  
		{    
			return false;  
		}
		return true;
	}  

	//This function will convert the type of key and value e.g json.data is in <String,object> and if key is int and value is string
	public static  Dictionary<TKey,TValue> ConvertJSONDict<TKey,TValue>(Dictionary<string, object> jsonDict)
	{
		Dictionary<TKey,TValue> dataDict = new Dictionary<TKey, TValue>();
		
		foreach(KeyValuePair<string, object> kvp in jsonDict)
		{
			TKey key;
			TValue value;
			// Entries that fail are logged and skipped. A duplicate converted key makes Add throw.
			if(!TryConvert<TKey>(kvp.Key,out key) || !TryConvert<TValue>(kvp.Value,out value))
			{
				Debug.LogError("ConvertJSONDict failed at entry: [" + kvp.Key + ": " + kvp.Value + "]");
				continue;
			}
			dataDict.Add(key,value);
		}
		return dataDict;
	}

	//This function will get value from the key name(key) or it will return the default value
	public static T GetValueOrDefault<T>(string key, Dictionary<string, object> iDictionary, T valueIfNotFound = default(T))
	{
		//will return the default value if value not there 
		T requiredValue = valueIfNotFound;

		object foundValue;
					
		if(iDictionary != null)
		{
			if(iDictionary.TryGetValue(key, out foundValue))
			{
				// When conversion fails, requiredValue has been overwritten, so the code falls
				// through to return valueIfNotFound.
				if(TryConvert<T>(foundValue,out requiredValue))
				{
					//returning when key is present and conversion is also succesfull
					return requiredValue;
				}
			}
		}
		//return the defalut value if conversion doesn't go to plan (may be because of nullpointerexception or the parameter missing).
		//If you don't provide default value  this will allot your required type default value means "0 or 0.0 or false or "empty"
		return valueIfNotFound; 
	}

	//This function will return Empty value. Use only when requirement is there is replacement with desired value is not there
	//Some default value used in the game is -1 so this function will not be useful there
	public static  T GetValueOrEmpty<T>(string key, Dictionary<string, object> iDictionary) where T: new() 
	{
		//will return the default new() value if value not there 
		T requiredValue;

		object foundValue;

		if(iDictionary != null)
		{
			// A null value is rejected even when TryConvert accepts it.
			if(iDictionary.TryGetValue(key, out foundValue) && TryConvert<T>(foundValue,out requiredValue) && foundValue != null)
			{
				//return when key is there and conversion is solid
				return requiredValue;
			}
		}
		// it will return default T if conversion doesn't go to plan (may be because of nullpointerexception or the parameter missing).
		if(default(T) != null)
		{
			requiredValue = default(T);
		}
		else 
		{
			requiredValue = new T(); //e.g when T is class
		}
		return requiredValue; 
	}  

	//This is function to get Key value by given name(key name) from a Dictionary ,else return an empty string
	public static  string GetStringFromDict(string iKey, Dictionary<string,object> iDictionary )
	{
		return GetStringFromDict(iKey, iDictionary, true);
	}

	//This will Convert a dictionary of <string,object> to <string,int>
	public static  Dictionary<string, int> ConvertToIntDictionary(Dictionary<string, object> iDictionary)
	{
		var outputDict = new Dictionary<string, int>();
		foreach(string k in iDictionary.Keys)
		{
			int v = 0;
			// Concatenating with the empty string turns null into "", so a null value becomes 0
			// rather than throwing.
			int.TryParse(iDictionary[k]+string.Empty, out v);
			outputDict[k] = v;
		}
		return outputDict;
	}

	//This will Convert a dictionary of <string,object> to <string,bool>
	public static  Dictionary<string, bool> ConvertToBoolDictionary(Dictionary<string, object> iDictionary)
	{
		var outputDict = new Dictionary<string, bool>();
		foreach(string k in iDictionary.Keys)
		{
			bool v = false;
			bool.TryParse(iDictionary[k]+string.Empty, out v);
			outputDict[k] = v;
		}
		return outputDict;
	}

	//This will Convert a dictionary of <string,object> to <string,DateTime>
	public static  Dictionary<string, DateTime> ConvertToTimeDictionary(Dictionary<string, object> iDictionary)
	{
		var outputDict = new Dictionary<string, DateTime>();
		foreach(string k in iDictionary.Keys)
		{
			DateTime v = DateTime.MinValue;
			DateTime.TryParse(iDictionary[k]+string.Empty, out v);
			outputDict[k] = v;
		}
		return outputDict;
	}

	//This will Convert a List of type <object> to <double>
	public static List<double> ConvertToDoubleList(List<object> iList)
	{
		List<double> outputList = new List<double>();
		for(int i=0; i<iList.Count; i++)
		{
			double v = 0;
			double.TryParse(iList[i]+string.Empty, out v);
			outputList.Add(v);
		}
		return outputList;
	}
	
	//This will Convert a List of type <object> to <int>
	public static List<int> ConvertToIntList(List<object> iList)
	{
		List<int> outputList = new List<int>();
		for(int i=0; i<iList.Count; i++)
		{
			int v = 0;
			int.TryParse(iList[i]+string.Empty, out v);
			outputList.Add(v);
		}
		return outputList;
	}
	
	//This will Convert a List of type <object> to <bool>
	public static List<bool> ConvertToBoolList(List<object> iList)
	{
		List<bool> outputList = new List<bool>();
		for(int i=0; i<iList.Count; i++)
		{
			bool v = false;
			bool.TryParse(iList[i]+string.Empty, out v);
			outputList.Add(v);
		}
		return outputList;
	}

	//This will parse a string (seprat by comma) to a List of doubles
	public static List<double> ParseStringToListDouble(string listString)
	{
		List<double> outputList = new List<double>();
		string[] strs = listString.Split(',');
		for(int i=0; i<strs.Length; i++)
		{
			double d = 0;
			double.TryParse(strs[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d);
			outputList.Add(d);
		}
		return outputList;
	}

	//This will parse a string (seprat by comma) to a List of Ints
	public static List<int> ParseStringToListInt(string listString)
	{
		List<int> outputList = new List<int>();
		string[] strs = listString.Split(',');
		for(int i=0; i<strs.Length; i++)
		{
			int d = 0;
			int.TryParse(strs[i],out d);
			outputList.Add(d);
		}
		return outputList;
	}

	//This is to get float value by given name(key name) from a Dictionary 
	public static float GetFloatFromDict(string iKey, Dictionary<string,object> iDictionary)
	{
		if(iDictionary == null)
			Debug.LogError("Dictionary data is null for "+iKey);
		float output = 0f;
		if(iDictionary != null && iDictionary.ContainsKey(iKey))
		{
			float.TryParse(iDictionary[iKey]+string.Empty, out output);
		}
		else
			Debug.LogWarning("Key does not exist in Dictionary data:"+iKey);
		return output;
	}

	//This is to get Date and Time value by given name(key name) from a Dictionary 
	public static DateTime GetDateTimeFromDict(string iKey, Dictionary<string, object> iDictionary)
	{
		if(iDictionary == null)
			Debug.LogError("Dictionary data is null for "+iKey);
		DateTime output = DateTime.MinValue;
		if(iDictionary != null && iDictionary.ContainsKey(iKey))
		{
			DateTime.TryParse(iDictionary[iKey]+string.Empty, out output);
		}
		else
			Debug.LogWarning("Key does not exist in Dictionary data:"+iKey);
		return output;
	}

	public static  string GetStringFromDict(string iKey, Dictionary<string,object> iDictionary, bool iShowWarning)
	{
		if(iDictionary == null)
			Debug.LogError("Dictionary data is null for "+iKey);
		string output = string.Empty;
		if(iDictionary != null && iDictionary.ContainsKey(iKey))
		{
			output = iDictionary[iKey]+string.Empty;
		}
		else if(iShowWarning)
			Debug.LogWarning("Key does not exist in Dictionary data:"+iKey);
		return output;
	}

	//Will convert time back to hours.
	public static string ShowTimeIn_HHMM_AND_MMSS(float iTime)
	{
		TimeSpan t = TimeSpan.FromSeconds(iTime);
		string answer;
		// For example, 3725 seconds gives "01:02m" and 125 seconds gives "02:05s".
		if(t.TotalHours < 1)
			answer = string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds)+"s";
		else
			answer = string.Format("{0:00}:{1:00}", (int)t.TotalHours, t.Minutes)+"m";
		return answer;
	}

	//Will convert time back to hours.
	public static string ShowTimeIn_HHh_MMm(float iTime)
	{
		TimeSpan t = TimeSpan.FromSeconds(iTime);
		string answer;
		// For example, 3900 seconds gives "1h5m", 3600 gives "1h", 90000 gives "25h", and 300 gives "5m".
		if(t.TotalHours < 1)
			answer = string.Format("{0}m", t.Minutes);
		else
		{
			answer = string.Format("{0}h", (int)t.TotalHours);
			if(t.Minutes > 0)
				answer += string.Format("{0}m", t.Minutes);
		}
			
		return answer;
	}

	//Will convert timespan object back to hours and minutes.
	//Use this!! if a task has days.
	public static string ShowTimeSpan(TimeSpan iTimeSpan)
	{
		if(iTimeSpan.Days > 0)
			return string.Format("{0}d {1:00}:{2:00}:{3:00}", iTimeSpan.Days, iTimeSpan.Hours, iTimeSpan.Minutes, iTimeSpan.Seconds);
		else
			return string.Format("{0:00}:{1:00}:{2:00}", iTimeSpan.Hours, iTimeSpan.Minutes, iTimeSpan.Seconds);
	}

	//Will convert timespan object back to hours and minutes.
	public static string ShowTimeSpanHoursMinutesSeconds(TimeSpan iTimeSpan)
	{
		// Total hours do not wrap at 24, so 26.5 hours gives "26:30:00".
		return string.Format("{0:00}:{1:00}:{2:00}", (int)iTimeSpan.TotalHours, iTimeSpan.Minutes, iTimeSpan.Seconds);
	}
	//Will convert timespan object back to hours and minutes.
	public static string ShowTimeSpanHoursMinutesSecondsNoLeadingZero(TimeSpan iTimeSpan)
	{
		return string.Format("{0:0}:{1:00}:{2:00}", (int)iTimeSpan.TotalHours, iTimeSpan.Minutes,iTimeSpan.Seconds);
	}

	//Will convert timespan object back to hours and minutes.
	public static string ShowTimeSpanHoursMinutes(TimeSpan iTimeSpan)
	{
		return string.Format("{0:00}:{1:00}", (int)iTimeSpan.TotalHours, iTimeSpan.Minutes);
	}

	//Will convert timespan object back to minutes and seconds.
	public static string ShowTimeSpanMinutesSeconds(TimeSpan iTimeSpan)
	{
		return string.Format("{0:00}:{1:00}", iTimeSpan.Minutes, iTimeSpan.Seconds);
	}

	//Will convert timespan object back to hours and minutes as AM and PM
	public static string ShowTimeSpanHoursMinutesAMPM(TimeSpan iTimeSpan)
	{
		bool isPM = false;
		int hours = iTimeSpan.Hours;
		// 12 stays as 12 with pm, and hour 0 shows as 12 with am.
		if (hours >= 12)
		{
			isPM = true;
		}
		if (hours >= 13)
		{
			hours -= 12; 
		}
		if (hours == 0)
		{
			hours = 12;
		}
		string retVal = string.Format("{0:00}:{1:00}", hours, iTimeSpan.Minutes);
		if(isPM)
			retVal += "pm";
		else
			retVal += "am";

		return retVal;
	}

	//This format str with passed params
	public static string Format(string str, params object[] args)
	{
		try 
		{
			return string.Format (str, args);
		} 
		catch (Exception ex) 
		{
			Debug.LogError ("string:" + str + " has missing params {0}.  " + ex.ToString());
			return str;
		}
	}

	public static string Format(string str, string arg0)
	{
		try 
		{
			return string.Format (str,arg0);
		} 
		catch (Exception ex) 
		{
			Debug.LogError("string:"+str+" has missing params {0}.  " +ex.ToString());
			return str;
		}
	}

	public static string Format(string str, string arg0, string arg1)
	{
		try 
		{
			return string.Format (str,arg0, arg1);
		} 
		catch (Exception ex) 
		{
			Debug.LogError("string:"+str+" has missing params {0}.  " +ex.ToString());
			return str;
		}
	}

	public static string Format(string str, string arg0, string arg1, string arg2)
	{
		try 
		{
			return string.Format (str,arg0 ,arg1, arg2);
		} 
		catch (Exception ex) 
		{
			Debug.LogError("string:"+str+" has missing params {0}.  " +ex.ToString());
			return str;
		}
	}

	public static string ReplaceStringInString(string iOriginalString, string iBracketString, string iReplaceBy)
	{
		if(iOriginalString != null 
		   && iBracketString != null 
		   && iReplaceBy != null)
		{
			// Only the first occurrence is replaced, for example ("a{x}b{x}", "{x}", "1") gives
			// "a1b{x}".
			int iBracketStart = iOriginalString.IndexOf(iBracketString);
			int iBracketEnd = iBracketStart+iBracketString.Length;
			
			if(iBracketStart < 0)
				return iOriginalString;

			string textBefore = iOriginalString.Substring(0, iBracketStart);
			string textAfter = iOriginalString.Substring(iBracketEnd);

			return textBefore + iReplaceBy + textAfter;
		}
		return iOriginalString;
	}
		
	public static bool TryFormat(string format, out string result, params object[] args)
	{           
		try                     
		{     
			result = string.Format(format, args);     
			return true;     
		}    
		catch (FormatException)    
		{ 
			result = format;
			return false;    
		}
	} 

	public static List<T> ParseJsonToList<T>(string JSONString)
	{
		List<T> outputList = new List<T>();
		if(JSONString != null && JSONString.Length > 0)
		{
			// A JSON string that is not an array gives an empty list. Items that fail to convert are
			// added as default(T).
			List<object> array = Json.Deserialize(JSONString) as List<object>;
			for (int i = 0; array != null && i < array.Count; i++)
			{
				T result;
				TryConvert(array[i], out result);
				outputList.Add(result);
			}
		}
		return outputList;
	}

	//This function will convert the camera position from main camera to any other camera World point.
	//use it to do some math between two camera coordinates.
	public static Vector3 ConvertCameraPosition(Vector3 sourcePos, Camera sourceCamera, Camera destCamera)
	{
		return destCamera.ScreenToWorldPoint(sourceCamera.WorldToScreenPoint(sourcePos));
	}

	public static Color getColorWithAlpha(Color color, float targetAlpha)
	{
		return new Color (color.r, color.g, color.b, targetAlpha);
	}

	public static double GetMajorAppVersion(string appVersion)
	{
		double majorVersion = 0.0;
		if(string.IsNullOrEmpty(appVersion))
		{
			return majorVersion;
		}

		string[] versions = appVersion.Split('.');
		int major, minor;
		if(versions.Length >= 2 && int.TryParse(versions[0], out major) && int.TryParse(versions[1], out minor))
		{
			// Only the first two parts count, the minor one in thousandths, for example "2.10.3"
			// gives 2.010, above "2.9" at 2.009. A part that is not a number gives 0.
			majorVersion = major + minor / 1000.0;
		}
			
		return majorVersion;
	}

	public static void RemoveDuplicateCharFromString()
	{
		string stringPath = "Documents/AsianInfo";
		TextAsset strTA	 = (TextAsset)Resources.Load(stringPath, typeof(TextAsset));
		
		if(strTA == null)
		{
			Debug.LogError("Can't load AsianStringInfo.txt");
			return;
		}
		string text = strTA.text;
		
		int count = text.Length;
		// Dictionary enumeration order is not guaranteed, so the output keeps unique characters
		// but not necessarily in first-seen order.
		Dictionary<char, char> inputSet = new Dictionary<char, char>(20000);
		for (var i=0; i < count; ++i)
		{
			char ch = text[i];
			if (inputSet.ContainsKey(ch)== false)
			{
				inputSet.Add(ch, ch);
			}
		}
		
		StringBuilder sbOutput = new StringBuilder(inputSet.Count);
		foreach (char item in inputSet.Values)
		{
			sbOutput.Append(item);
		}
		
		Debug.LogError("ASIAN"+sbOutput.ToString());

		stringPath = "Documents/KoreanInfo";
		strTA = (TextAsset)Resources.Load(stringPath, typeof(TextAsset));
		
		if(strTA == null)
		{
			Debug.LogError("Can't load KoreanInfo.txt");
			return;
		}
		text = strTA.text;
		
		count = text.Length;
		inputSet = new Dictionary<char, char>(20000);
		for (var i=0; i < count; ++i)
		{
			char ch = text[i];
			if (inputSet.ContainsKey(ch)== false)
			{
				inputSet.Add(ch, ch);
			}
		}
		
		sbOutput = new StringBuilder(inputSet.Count);
		foreach (char item in inputSet.Values)
		{
			sbOutput.Append(item);
		}
		
		Debug.LogError("KOREAN"+sbOutput.ToString());

		stringPath = "Documents/RoWInfo";
		strTA = (TextAsset)Resources.Load(stringPath, typeof(TextAsset));
		
		if(strTA == null)
		{
			Debug.LogError("Can't load RussianInfo.txt");
			return;
		}
		text = strTA.text;
		
		count = text.Length;
		inputSet = new Dictionary<char, char>(20000);
		for (var i=0; i < count; ++i)
		{
			char ch = text[i];
			if (inputSet.ContainsKey(ch)== false)
			{
				inputSet.Add(ch, ch);
			}
		}
		
		sbOutput = new StringBuilder(inputSet.Count);
		foreach (char item in inputSet.Values)
		{
			sbOutput.Append(item);
		}
		
		Debug.LogError("RUSSIAN"+sbOutput.ToString());
	}
}
