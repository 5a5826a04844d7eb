/*
 * Base for UI behaviours, carrying a Parameter bag of named values that is passed between views.
 */
using System.Collections.Generic;

public abstract class UGUIBehaviour : CachedMonoBehaviour
{
	public delegate void UGUIParamDelegate(Parameter parameter);

	public class Parameter
	{
		public Dictionary<string, object> paramMap = new Dictionary<string, object>();

		public object this[string key]
		{
			get
			{
				object value;
				// A missing key reads as null, the same as a stored null; HasKey tells them apart.
				// Set overwrites any existing value and returns this for chaining.
				return paramMap.TryGetValue(key, out value) ? value : null;
			}
		}

		public Parameter Set(string key, object value)
		{
			paramMap[key] = value;
			return this;
		}

		public bool HasKey(string key)
		{
			return paramMap.ContainsKey(key);
		}

		public static Parameter CreateBoolParam(bool value)
		{
			return new Parameter().Set("bool", value);
		}
	}
}
