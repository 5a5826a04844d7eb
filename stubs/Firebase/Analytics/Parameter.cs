// Stand-in for Firebase.Analytics.Parameter (Firebase Analytics for Unity).
namespace Firebase.Analytics
{
	public class Parameter
	{
		internal string name;
		internal string value;

		public Parameter(string parameterName, string parameterValue)
		{
			name = parameterName;
			value = parameterValue;
		}
	}
}
