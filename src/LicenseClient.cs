/*
 * A static facade over NitroNativeWrapper for licensing, user accounts, usage counters, support
 * email and proxy settings. Every public method except SupportTypeToString forwards to the wrapper
 * method of the same name, either directly or through an overload that fills in a default flag.
 * Several bool options are turned into 1 or 0 for the wrapper, while CheckUserGetValues passes its
 * bool unchanged. Integer codes, out tables, lists, License objects and strings come back from the
 * wrapper untouched, and nothing is cached in this class.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TelveVex.NitroLicense
{
	/// <summary>
	/// AutoDual asks COM interop to generate a dual class interface for this type.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class LicenseClient
	{
    // disallow instances
		private LicenseClient()
		{
			// The constructor is private and throws, so even reflection-based creation fails;
			// every member is static and no instance is needed.
			throw new Exception("LicenseClient functions should be accessed in a static way.");
		}
    /// <summary>
    /// Underlying type is short, so values 0 to 2 map to SalesSupport, TechSupport and
    /// Enhancements; SupportTypeToString turns them into the strings sent to the native side.
    /// </summary>
    public enum SupportType : short {SalesSupport, TechSupport, Enhancements}


    public static void AddProductKey(string product, byte [] key)
    {
      NitroNativeWrapper.AddProductKey(product, key);
    }

    public static int Validate(string product, string version)
    {
      return NitroNativeWrapper.Validate(product, version);
    }

    public static int CreateUser(
      string email,          string password,
      string firstName,      string lastName,
      string phone,
      string address1,       string address2,
      string city,           string state,
      string zip,            string country,
      string user_company,   string market_source,
      string company,        string version, 
      string regSource,      int mailType,
      Hashtable extraData)
    {
      // All eighteen arguments go through in declared order, including the extraData table of
      // additional fields.
      return NitroNativeWrapper.CreateUser(email, password, firstName, lastName, phone, address1, address2, city, state, zip, country,
        user_company, market_source, company, version, regSource, mailType, extraData);
    }

    public static int GetLicenseAppId (string appid, string product, string version, string market_source, bool useQueue)
    {
      return NitroNativeWrapper.GetLicenseAppId(appid, product, version, market_source, useQueue);
    }

    public static int GetSessionData (string version, string appid, out Hashtable sessiondata)
    {
      // sessiondata is assigned by the wrapper, so its content on return depends entirely on that
      // call.
      return NitroNativeWrapper.GetSessionData(version, appid, out sessiondata);
    }

    public static int GetAppLogin(string product, string version, string email, string password, string company, 
      out Hashtable app_values)
    {
      // Argument order differs from this method's parameters: email, password and company are
      // passed first, then product and version.
      return NitroNativeWrapper.GetAppLogin(email, password, company, product, version, out app_values);
    }

    public static int LogVariables(string product, string report, string [] variables)
    {
      return NitroNativeWrapper.LogVariables(product, report, variables);
    }
      
    public static void EnableDebug()
    {
      NitroNativeWrapper.EnableDebug();
    }

    public static int SetUserFile(string product, string fullPathFileName)
    {
      return NitroNativeWrapper.SetUserFile(product, fullPathFileName);
    }

    public static int GetLicense(
      string email,     string password,    string company, 
      string product,   string version,     string type, 
      int days,         string market_source)
    {
      // Shorter overload; forwards to the nine-argument GetLicense with useQueue set to false.
      return GetLicense( email, password, company, product, version, type, days, market_source, false);
    }

    public static int GetLicense(
      string email,     string password,    string company, 
      string product,   string version,     string type, 
      int days,         string market_source, bool useQueue)
    {
      return NitroNativeWrapper.GetLicense(email, password, company, product, version, type, days, market_source, useQueue);
    }
    
    public static int GetLicenseDefault(
      string email,     string password,    string company, 
      string product,   string version,     string market_source, bool useQueue)
    {
      // Takes no type or days arguments, unlike GetLicense, and forwards the rest unchanged.
      return NitroNativeWrapper.GetLicenseDefault(email, password, company, product, version, market_source, useQueue);
    }


    public static int RenewLicense(string product, string version, int days)
    {
      return NitroNativeWrapper.RenewLicense(product, version, days);
    }

    public static int RefreshLicense(string product, string version)
    {
      return NitroNativeWrapper.RefreshLicense(product, version);
    }

    // releases the license on one machine only
    public static int ReleaseLicense(string product, string version)
    {
      // Forwards with serveronly false, which the overload below sends to the wrapper as 0.
      return ReleaseLicense(product, version, false);
    }

    // releases the license, either on server only
    // or on server and client
    public static int ReleaseLicense(string product, string version, bool serveronly)
    {
      // The native side receives the flag as an int: true becomes 1, false becomes 0.
      return NitroNativeWrapper.ReleaseLicense(product, version, serveronly?1:0);
    }

    // getting non-online licenses
    public static int GetManualLicense(string product, string version, string marketSource, string outDirName, string outFileName, out Hashtable licenseRequestInfo)
    {
      // outDirName and outFileName are passed through unchanged and licenseRequestInfo is filled
      // by the wrapper; ApplyManualLicense is the call that takes a response message.
      return NitroNativeWrapper.GetManualLicense(product, version, marketSource, outDirName, outFileName, out licenseRequestInfo);
    }

    public static int ApplyManualLicense(string licenseReponseMessage)
    {
      return NitroNativeWrapper.ApplyManualLicense(licenseReponseMessage);
    }


    // user related functions
    public static int CheckUser(string email, bool checkConfirmed)
    {
      // checkConfirmed is converted to 1 or 0 here, whereas CheckUserGetValues passes the same
      // flag to the wrapper as a bool.
      return NitroNativeWrapper.CheckUser(email, checkConfirmed?1:0);
    }

    public static int CheckUserGetValues(string email, bool checkConfirmed, out Hashtable values)
    {
      return NitroNativeWrapper.CheckUserGetValues(email, checkConfirmed, out values);
    }

    public static int GetMessages(string email, string version, int days, out ArrayList outMsgs)
    {
      return NitroNativeWrapper.GetMessages(email, version, days, out outMsgs);
    }

    public static int GetLicenseInfo(string product, out License license)
    {
      return NitroNativeWrapper.GetLicenseInfo(product, out license);
    }

    public static int GetCustomValues(string version, string product, out Hashtable customValues)
    {
      return NitroNativeWrapper.GetCustomValues(version, product, out customValues);
    }

    public static int GetUserVariable(string product, string varname, out Hashtable outVals)
    {
      return NitroNativeWrapper.GetUserVariable(product, varname, out outVals);
    }

    public static string GetCustomValue(string version, string product, string varname)
    {
      // Unlike GetCustomValues, this returns the wrapper's string directly instead of a status
      // code with an out table.
      return NitroNativeWrapper.GetCustomValue(version, product, varname);
    }

    public static int TestConnection(bool useProxy)
    {
      // useProxy becomes 1 or 0; the overload below instead passes explicit host, port and
      // credentials.
      return NitroNativeWrapper.TestConnection(useProxy?1:0);
    }

    public static int TestConnection(string host, int port, string user, string password)
    {
      return NitroNativeWrapper.TestConnection(host, port, user, password);
    }

    // usage counter functions (for non-time-sensative licensing)
    public static int CheckUsageCounter(string product)
    {
      return NitroNativeWrapper.CheckUsageCounter(product);
    }

    public static int IncUsageCounter(string product)
    {
      return NitroNativeWrapper.IncUsageCounter(product);
    }

    public static int ReadUsageCounter(string product)
    {
      return NitroNativeWrapper.ReadUsageCounter(product);
    }
    
    // Deletes ALL user data
    public static int PurgeUser (string email)
    {
      return NitroNativeWrapper.PurgeUser(email);
    }

    public static int ChangePassword(
      string email,        string oldPassword,
      string newPassword,  string newPassword2)
    {
      // Both new-password fields are passed on; this method does not compare them, leaving that to
      // the wrapper.
      return NitroNativeWrapper.ChangePassword(email, oldPassword, newPassword, newPassword2);
    }
        
    public static int SetUserVar(string product, string variableName, string variableValue)
    {
      // Forwards with logOnly false; the four-argument overload converts it to 0.
      return SetUserVar(product, variableName, variableValue, false);
    }

    public static int SetUserVar(string product, string variableName, string variableValue, bool logOnly)
    {
      return NitroNativeWrapper.SetUserVar(product, variableName, variableValue, logOnly?1:0);
    }

    public static int SendSurvey(string reseller, Hashtable surveyData)
    {
      return NitroNativeWrapper.SendSurvey(reseller, surveyData);
    }

    public static ArrayList GetLicensedProducts()
    {
      return NitroNativeWrapper.GetLicensedProducts();
    }

    public static bool HasLicenses()
    {
      // HasLicenses and HasServerKey return the wrapper's bool as is, not an int code.
      return NitroNativeWrapper.HasLicenses();
    }

    public static bool HasServerKey(string product)
    {
      return NitroNativeWrapper.HasServerKey(product);
    }

    public static int RequestKey(string product, string version, out byte[] key)
    {
      // key is assigned by the wrapper through the out parameter; AddProductKey takes a byte array
      // of the same type.
      return NitroNativeWrapper.RequestKey(product, version, out key);
    }

    public static int GetCustomerProducts(string company, string email, out Hashtable outProducts)
    {
      return NitroNativeWrapper.GetCustomerProducts(company, email, out outProducts);
    }

    public static void GracefulShutdown()
    {
      // GracefulShutdown and EnableBackgroundProcessing return nothing, so no outcome of these
      // wrapper calls reaches the caller.
      NitroNativeWrapper.GracefulShutdown();
    }

    public static void EnableBackgroundProcessing()
    {
      NitroNativeWrapper.EnableBackgroundProcessing();
    }

    public static int ForceLogSync(string product)
    {
      return NitroNativeWrapper.ForceLogSync(product);
    }

    public static int ForceAutoRenew(string skipProduct)
    {
      return NitroNativeWrapper.ForceAutoRenew(skipProduct);
    }


    // converts the Enum to the string that is expected by the native code
    public static string SupportTypeToString(SupportType type)
    {
      // Only SalesSupport and Enhancements have explicit cases; TechSupport and any out-of-range
      // value cast to SupportType, such as (SupportType)7, fall to default and yield technical.
      switch(type)
      {
        case SupportType.SalesSupport:
          return "sales";
        case SupportType.Enhancements:
          return "enhancements";
        default:
          return "technical";
      }
    }

    public static int EmailSupport(string version, string product, 
      string sender, SupportType type, string messageBody)
    {
      // The enum is converted first, e.g. SupportType.TechSupport becomes "technical", and that
      // string goes to the wrapper between sender and messageBody.
      return NitroNativeWrapper.EmailSupport(version, product, 
        sender, SupportTypeToString(type), messageBody);
    }

    public static int ExtendProduct(
      string email, string company, 
      string product, string version, 
      int days)
    {
      return NitroNativeWrapper.ExtendProduct(email, company, product, version, days);
    }
         
    public static int SendConfirm(string email, string code)
    {
      return NitroNativeWrapper.SendConfirm(email, code);
    }

    public static int ResetPassword(string email, string market_source)
    {
      return NitroNativeWrapper.ResetPassword(email, market_source);
    }

    public static ArrayList GetExternalValues(string product)
    {
      return NitroNativeWrapper.GetExternalValues(product);
    }

    public static void SetProxy(string host, int port, string username, string password)
    {
      // Proxy settings are not stored in this class; ClearProxy below takes no arguments and also
      // just forwards.
      NitroNativeWrapper.SetProxy(host, port, username, password);
    }

    public static void ClearProxy()
    {
      NitroNativeWrapper.ClearProxy();
    }


  }
}
