using System.Security.Cryptography;
using System.Web.Security;
using System;

namespace Talvenia.Security
{
  /// <summary>
  /// Summary description for SessionCredential.
  /// </summary>
  [Serializable()] 
    public struct SessionCredential
  {
    public SessionCredential(string userName, string memorableData, int sessionID)
    {
      UserName = userName;
      MemorableData = memorableData;
      SessionID = sessionID;
    }

    /// <summary>
    /// Expects the order produced by ToObjectArray: name, session id, memorable data. Fewer than
    /// three items throws IndexOutOfRangeException.
    /// </summary>
    public SessionCredential(object[] passedCredential)
    {
      UserName = passedCredential[0].ToString();
      SessionID = Convert.ToInt32(passedCredential[1]);
      MemorableData = passedCredential[2].ToString();
    }

    /// <summary>
    /// Session id sits second here, unlike the constructor argument order.
    /// </summary>
    public object[] ToObjectArray()
    {
      return new object[] {UserName, SessionID, MemorableData};
    }
    public string UserName;
    public string MemorableData;
    public int SessionID;

  }
}
