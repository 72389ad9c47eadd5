using System;
using System.Data;
using Talvenia.Security;
using Talvenia.Messages;

using System.Data.SqlClient;
using Talvenia.Connection;
using System.Web.Services.Protocols;
using System.Web;

namespace Talvenia.Security
{
  /// <summary>
  /// Performs common username / password validations, session checks and raises an exception if the session is 
  /// invalid or an invalid sign in attempt is found.
  /// </summary>
  public class CredentialChecker
  {
	/// <param name="p5strBrowser">
	/// not used; the user host address is taken from the current HttpContext
	/// </param>
	/// <returns code="integer">
	/// Return Value | Definition
	/// -------------+--------------------------------------
	///     > 0      | Value returned by the sign in procedure
	///     -1       | Invalid username / pass combination
	///     -2       | Invalid sessionID
	///     -3       | Invalid FormID
	///     -4       | General error
	///     -5       | String field outside its length bounds
	///     -6       | Value returned by the sign in procedure
	/// </returns>
	public static int SignIn(DBConnectionString connectionString , string p1strUserName, 
                  string p2strPassword, string p3strMemorableData, string p4strVersion, string p5strBrowser, bool mailServiceUser, bool debugMode = false)
    {
      Int32 intTotalLength = 0;
      // Each failed check subtracts -1, adding 1, so any positive total means at least one
      // failure.
      intTotalLength -= CheckLengthBounds(p1strUserName,8,15);
      intTotalLength -= CheckLengthBounds(p2strPassword,40,40);
      intTotalLength -= CheckLengthBounds(p3strMemorableData,40,40);
      if(intTotalLength>0) return -5;

      int sessionID = -1;
      SqlConnection SqlConn = new SqlConnection(connectionString.ActiveConnection);
      SqlCommand SqlCommand = new SqlCommand("SCSP0001_signIn",SqlConn);
      SqlCommand.CommandType = CommandType.StoredProcedure;
                  
      SqlParameter SqlParam1 = new SqlParameter("@retVal",    SqlDbType.Int);
      SqlParam1.Direction = ParameterDirection.ReturnValue;
      SqlCommand.Parameters.Add(SqlParam1);
           
      SqlParameter SqlParam2 = new SqlParameter("@strUsername_1", SqlDbType.VarChar, 15);
      SqlParam2.Value = p1strUserName;
      SqlCommand.Parameters.Add(SqlParam2);
                  
      SqlParameter SqlParam3 = new SqlParameter("@strUserPassword_2", SqlDbType.VarChar, 40);
      SqlParam3.Value = p2strPassword;
      SqlCommand.Parameters.Add(SqlParam3);
                  
      SqlParameter SqlParam4 = new SqlParameter("@Version", SqlDbType.VarChar, 5);
      SqlParam4.Value = p4strVersion;
      SqlCommand.Parameters.Add(SqlParam4);

      // Insert the user host address of the current request as the browser parameter
      String TheBrowser="Blank";
      try
      {                  
        if (HttpContext.Current!=null)
          if (HttpContext.Current.Request.UserHostAddress!=null)
            TheBrowser=HttpContext.Current.Request.UserHostAddress;
      }
      catch (NullReferenceException)
      {
        // no worries HttpContext.Current.Request.UserHostAddress may well be null
      }
      SqlParameter SqlParam5 = new SqlParameter("@Browser",           SqlDbType.VarChar, 255);
      SqlParam5.Value = TheBrowser;
      SqlCommand.Parameters.Add(SqlParam5);
      // only generate a sessionID for users other than the mail service
      if(!mailServiceUser)sessionID = SecurityPassword.CreateRandomNumber(99999999,9);
      SqlParameter SqlParam6 = new SqlParameter("@intSessionID_3", SqlDbType.Int);
      SqlParam6.Value = sessionID;
      SqlCommand.Parameters.Add(SqlParam6);
      
      SqlParameter SqlParam7 = new SqlParameter("@strMemorableData_4", SqlDbType.VarChar, 40);
      SqlParam7.Value = p3strMemorableData;
      SqlCommand.Parameters.Add(SqlParam7);
      // Outside debug mode, any database error is replaced by a generic WebSvcException so details
      // are not returned.
      try
      {
        SqlConn.Open();
        SqlCommand.ExecuteNonQuery();
        SqlConn.Close();
      }
      catch(Exception ex)
      {
                if (!debugMode)
                {
                    throw new WebSvcException();
                }
                else
                {
                    throw ex;
                }
      }
      finally
      {
        SqlConn.Close();
        SqlCommand.Dispose();
      }
      // Positive procedure results pass through unchanged. -1, -2, -3 and -6 are kept, and any
      // other value, including 0, becomes -4.
      if((int)SqlParam1.Value>0)return (Int32)SqlParam1.Value;

      switch((int)SqlParam1.Value)
      {
        case -1: return -1;
        case -2: return -2;
        case -3: return -3;
        case -6: return -6;
        default: return -4;
      }
    }

        public static void CheckValidSession(DBConnectionString connectionString, SessionCredential sessionCredential, Int32 formId = 0, bool debugMode = false)
        {
            CheckValidSession(connectionString, sessionCredential.UserName, sessionCredential.SessionID, formId, sessionCredential.MemorableData, debugMode);
        }

        /// <summary>
        /// Returns normally only when the procedure reports 0; every other outcome throws. A form
        /// id of zero or below fails the bounds check.
        /// </summary>
        public static void CheckValidSession(DBConnectionString connectionString,
                                              string p1strUserName, Int32 p2intSessionID, Int32 p3intFormID, string p4strMemorableData, bool debugMode = false)
    {
      Int32 intTotalLength = 0;
      intTotalLength -= CheckLengthBounds(p1strUserName,8,15);
      intTotalLength -= CheckLengthBounds(p4strMemorableData,40,40);
      if(p3intFormID <= 0) intTotalLength+=1;
      if(intTotalLength>0) throw new Security.WebSvcException(); 
          SqlConnection SqlConn = new SqlConnection(connectionString.ActiveConnection);
      SqlCommand SqlCommand = new SqlCommand("SCSP0005_CheckValidSessionandForm",SqlConn);
      SqlCommand.CommandType = CommandType.StoredProcedure;
                  
      SqlParameter SqlParam1 = new SqlParameter("@retVal",    SqlDbType.Int);
      SqlParam1.Direction = ParameterDirection.ReturnValue;
      SqlCommand.Parameters.Add(SqlParam1);
           
      SqlParameter SqlParam2 = new SqlParameter("@strUsername_1", SqlDbType.VarChar, 15);
      SqlParam2.Value = p1strUserName;
      SqlCommand.Parameters.Add(SqlParam2);
                  
      SqlParameter SqlParam3 = new SqlParameter("@intsessionID_2", SqlDbType.Int);
      SqlParam3.Value = p2intSessionID;
      SqlCommand.Parameters.Add(SqlParam3);
                  
      SqlParameter SqlParam4 = new SqlParameter("@intFormID_3", SqlDbType.Int);
      SqlParam4.Value = p3intFormID;
      SqlCommand.Parameters.Add(SqlParam4);
      SqlParameter SqlParam5 = new SqlParameter("@strMemorableData_4", SqlDbType.VarChar, 40);
      SqlParam5.Value = p4strMemorableData;
      SqlCommand.Parameters.Add(SqlParam5);
      try
      {
        SqlConn.Open();
        SqlCommand.ExecuteNonQuery();
        SqlConn.Close();
      }
      catch(Exception ex)
      {
                if (!debugMode)
                {
                    throw new WebSvcException();
                }
                else
                {
                    throw ex;
                }
      }
      finally
      {
        SqlConn.Close();
        SqlCommand.Dispose();
      }
      // -1 means insufficient permissions, -2 invalid credentials and -6 an expired session; any
      // other code gives a generic error.
      switch((int)SqlParam1.Value)
      {
        case  0: return;
        case -1: throw new Talvenia.Security.InvalidPermissions();
        case -2: throw new Talvenia.Security.InvalidCredentials();
        case -6: throw new Talvenia.Security.InvalidSessionExpire();
        default: throw new Talvenia.Security.WebSvcException();
      }
    }

    /// <summary>
    /// Returns 0 inside the inclusive bounds and -1 outside them.
    /// </summary>
    private static int CheckLengthBounds(string p1strValue, int p2intMinBound, int p3intMaxBound)
    {
      if(p1strValue.Length >= p2intMinBound && p1strValue.Length <= p3intMaxBound) return 0;return -1;
    }
  }
}
