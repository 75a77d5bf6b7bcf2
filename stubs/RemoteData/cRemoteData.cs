// Stand-in for one data set of the remote settings service.
namespace ElneRex.RemoteData
{
	public class cRemoteData
	{
		string m_Json = string.Empty;

		public string GetJsonString()
		{
			return m_Json;
		}
	}
}
