// Stand-in for the result objects of Facebook.Unity.FB calls (Facebook SDK for Unity).
using System.Collections.Generic;

namespace Facebook.Unity
{
	class Result : IGraphResult, ILoginResult
	{
		public Result(IDictionary<string, object> resultDictionary, string error)
		{
			ResultDictionary = resultDictionary;
			Error = error;
		}

		public string Error { get; private set; }
		public IDictionary<string, object> ResultDictionary { get; private set; }
	}
}
