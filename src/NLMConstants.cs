/*
 * Holds the integer status codes and short string tokens of the license client library, plus
 * static helpers that read them. Server response codes run from 0 to 93 and library connection
 * codes from 500 to 511. ResponseToString turns either kind into display text and falls back to a
 * generic message. IsInfoMessage and IsNoLicenseMessage put codes into groups that overlap, so one
 * value can pass both tests. The name checks compare exactly, except IsInitialVariable, which
 * ignores case. There is no instance state: every helper is static and reads only the constants
 * and the initialVariables array.
 */
using System;
using System.Runtime.InteropServices;

namespace TelveVex.NitroLicense {
    /// <summary>
    /// AutoDual makes the runtime generate a dual COM class interface for this type. COM clients
    /// bind to that interface by its layout, so changing the public shape of the class can affect
    /// them.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class NLMConstants {
        // Server Response types

        // These two constants are just "empty" bundles: they
        // tell the user if there's any informational or
        // error messages for the bundle.  They can be used by
        // either client or server.
        public const int RESPONSE_OK = 0;
        public const int RESPONSE_MISSINGINPUT = 1;

        /// <summary>
        /// A public const value is copied into each assembly that reads it when that assembly is
        /// compiled. Renumbering any code here therefore only reaches other assemblies after they
        /// are rebuilt.
        /// </summary>
        public const int RESPONSE_CLIENT_OUT_OF_DATE = 2;
        public const int RESPONSE_CONFIRMATION_REQUIRED = 3;
        public const int RESPONSE_INTERNAL_ERROR = 4;
        public const int RESPONSE_NO_FREE_LICENSES = 5;
        public const int RESPONSE_INVALID_LICENSE = 6;
        public const int RESPONSE_NEED_NEW_VERSION = 7;
        public const int RESPONSE_NO_KEY = 8;
        public const int RESPONSE_NO_DECRYPT = 9;
        public const int RESPONSE_BAD_PASSWORD = 10;
        public const int RESPONSE_NEED_NEW_USER = 11;
        public const int RESPONSE_INVALID_COMPANY = 12;
        public const int RESPONSE_INVALID_PRODUCT = 13;
        public const int RESPONSE_INVALID_DAYS = 14;
        public const int RESPONSE_UNKNOWN_USER = 15;
        public const int RESPONSE_USER_ALREADY_EXISTS = 16;
        public const int RESPONSE_BAD_RELEASE = 17;
        public const int RESPONSE_RELEASED = 18;
        /// <summary>
        /// Plain license expiry. RESPONSE_EXPIRED_DEMO (25) and RESPONSE_DISABLED_RENEW (56) are
        /// separate codes that each get their own case in ResponseToString.
        /// </summary>
        public const int RESPONSE_EXPIRED = 19;
        public const int RESPONSE_NO_RENEW = 20;
        public const int RESPONSE_INVALID_MACHINE = 21;
        public const int RESPONSE_EMAIL_ERROR = 22;
        public const int RESPONSE_SALESCONFIRM_REQUIRED = 23;
        public const int RESPONSE_VERINFO = 24;
        public const int RESPONSE_EXPIRED_DEMO = 25;
        public const int RESPONSE_NO_CONNECT = 26;
        public const int RESPONSE_NO_MACIDS = 27;
        public const int RESPONSE_INVALID_APP = 28;
        public const int RESPONSE_APPINFO = 29;
        public const int RESPONSE_INVALID_LOCKTYPE = 30;
        public const int RESPONSE_NOEXEC = 31;
        public const int RESPONSE_INVALID_FILE = 32;
        public const int RESPONSE_BAD_ARGUMENTS = 33;
        public const int RESPONSE_NO_OUTFILE = 34;
        public const int RESPONSE_BAD_PULL = 35;
        public const int RESPONSE_CONFIRM_EXPIRED = 36;
        public const int RESPONSE_PWD_MATCH = 37;
        public const int RESPONSE_INVALID_SUPPORT_TYPE = 38;
        public const int RESPONSE_EXCEEDED_MAX_EXEC = 39;
        public const int RESPONSE_BAD_REQUEST = 40;
        public const int RESPONSE_EXCEEDED_WARN_EXEC = 41;
        public const int RESPONSE_INTERNAL_CLIENT_ERROR = 42;
        public const int RESPONSE_NO_LICENSES_FOR_CO = 43;
        /// <summary>
        /// This code and RESPONSE_NOMESSAGES (45) are both listed in IsInfoMessage, so either
        /// answer to a message check counts as informational and not as an error.
        /// </summary>
        public const int RESPONSE_HASMESSAGES = 44;
        public const int RESPONSE_NOMESSAGES = 45;
        /// <summary>
        /// No constant takes the value 46, so ResponseToString(46) returns "Unknown response: 46".
        /// </summary>
        public const int RESPONSE_BAD_MANUAL_REQ = 47;
        public const int RESPONSE_ALREADY_HAVE_FLOAT = 48;
        public const int RESPONSE_ALREADY_HAVE_LOCKED = 49;
        public const int RESPONSE_MSGDATA_PARSE = 50;
        public const int RESPONSE_VAR_INVALID = 51;
        public const int RESPONSE_VAR_RESERVED = 52;
        public const int RESPONSE_VAR_READONLY = 53;
        public const int RESPONSE_INVALID_CONFIRM = 54;
        public const int RESPONSE_ALREADY_APPROVED = 55;
        /// <summary>
        /// ResponseToString gives this code the same text as RESPONSE_EXPIRED, and
        /// RESPONSE_DISABLED_RENEW_DEMO the same text as RESPONSE_EXPIRED_DEMO. Only the number
        /// tells the two cases apart, so logs should record the code.
        /// </summary>
        public const int RESPONSE_DISABLED_RENEW = 56;
        public const int RESPONSE_NOT_OWNER = 57;
        public const int RESPONSE_BAD_CLOCK = 58;
        public const int RESPONSE_DISABLED_RENEW_DEMO = 59;
        public const int RESPONSE_NO_PRODUCTS = 60;
        public const int RESPONSE_NO_CHECKOUTS = 61;
        public const int RESPONSE_INVALID_PURGE = 62;
        public const int RESPONSE_EMPTY_FILE = 63;
        public const int RESPONSE_NO_FILE = 64;
        public const int RESPONSE_FILE_TOO_BIG = 65;
        public const int RESPONSE_NO_VARLIST = 66;
        public const int RESPONSE_VARS_MISMATCH = 67;
        public const int RESPONSE_VMWARE = 68;
        public const int RESPONSE_MACH_MISMATCH = 69;
        public const int RESPONSE_SESS_TIMEOUT = 70;
        public const int RESPONSE_NO_COMPANY = 71;
        public const int RESPONSE_NO_MORE_CHECKOUTS = 72;
        public const int RESPONSE_RESTRICTED = 73;
        /// <summary>
        /// This code and RESPONSE_CONFIRM_IN_QUEUE are in both IsInfoMessage and
        /// IsNoLicenseMessage. RESPONSE_QUEUE_AVAIL is only in the no-license group. A caller that
        /// checks the info group first will treat a queued request as informational.
        /// </summary>
        public const int RESPONSE_IN_QUEUE = 74;
        public const int RESPONSE_QUEUE_AVAIL = 75;
        public const int RESPONSE_CONFIRM_IN_QUEUE = 76;
        public const int RESPONSE_BANNED_MACHINE = 77;
        public const int RESPONSE_BANNED_USER = 78;
        public const int RESPONSE_LOGONLY_VAR = 79;
        public const int RESPONSE_CANT_LOCK = 80;
        public const int RESPONSE_TOO_MANY_VARS = 81;
        public const int RESPONSE_CANT_WRITE_FILE = 82;
        public const int RESPONSE_BATCH_DONE = 83;
        public const int RESPONSE_RESET_SENT = 84;
        public const int RESPONSE_NO_LIC_PERIOD = 85;
        public const int RESPONSE_EXCEEDED_MAX_DEMOS = 86;
        public const int RESPONSE_NO_NEW_DEMO = 87;
        public const int RESPONSE_MISSING_LINKMGR = 88;
        public const int RESPONSE_PROD_NOT_IN_POOL = 89;
        public const int RESPONSE_PROD_STILL_VALID = 90;
        public const int RESPONSE_PROD_NOT_VALID = 91;
        public const int RESPONSE_PROD_NO_VALID_UNTIL = 92;
        /// <summary>
        /// This is the highest server code. The library's own codes start at 500, so the two ranges
        /// stay apart and both can go through ResponseToString in one switch.
        /// </summary>
        public const int RESPONSE_LICENSE_IS_BUNDLE = 93;


        // Internal values that the library manages
        public const int CONNECT_OK = 500;
        /// <summary>
        /// Only CONNECT_OK among the connection codes is counted as informational by IsInfoMessage.
        /// Every other value from 501 to 511 is treated as a failure by that test.
        /// </summary>
        public const int CONNECT_FAILED = 501;
        public const int CONNECT_NO_PROXY = 502;
        public const int CONNECT_BAD_PROXY_DNS = 503;
        public const int CONNECT_BAD_HOST_DNS = 504;
        public const int CONNECT_CONN_EXCEPT = 505;
        public const int CONNECT_SVR_CLOSED = 506;
        public const int CONNECT_NEED_LOGIN = 507;
        public const int CONNECT_EXCEPT = 508;
        public const int CONNECT_READ = 509;
        public const int CONNECT_WRITE = 510;
        public const int CONNECT_BAD_CHECKFILE = 511;

        // message strings
        internal const String LOCK_DEMO = "D";
        internal const String LOCK_FLOATING = "F";
        internal const String LOCK_FIXED = "L";
        internal const String LOCK_QUEUED = "Q";

        internal const String DEMO_INUSE = "U";
        internal const String DEMO_RENEW = "R";
        internal const String DEMO_APPROVED = "A";
        internal const String DEMO_DISAPPROVED = "D";

        internal const String CONFIRM_NEW_USER = "N";
        internal const String CONFIRM_DEMO_RENEW = "D";
        internal const String CONFIRM_PASSWORD = "P";
        internal const String CONFIRM_NEW_POOL = "O";

        /// <summary>
        /// These are lower-case, unlike the upper-case tokens above. String.Equals compares
        /// ordinally and case-sensitively, so "a" and "A" stay distinct values.
        /// </summary>
        internal const String CONFIRM_APPROVE = "a";
        internal const String CONFIRM_DENY = "d";

        internal const String EXEC_SPAWN = "S";
        internal const String EXEC_WAIT = "W";

        internal const String SOURCE_LMCLIENT = "lc";
        internal const String SOURCE_NITROADMIN = "na";

        /// <summary>
        /// BAIL_NAMVAL_SEP splits each name=value pair, and this string separates the pairs from
        /// each other. In "A=1|B=2", splitting on this gives "A=1" and "B=2", and splitting each of
        /// those on "=" gives the name and the value.
        /// </summary>
        internal const String BAIL_PARAM_SEP = "|";
        /// <summary>
        /// The doubled backslash is C# escaping. The string itself is four characters starting with
        /// one backslash, not the single character held in BAIL_PARAM_SEP, so the two constants
        /// cannot be swapped for each other.
        /// </summary>
        internal const String BAIL_PARAM_SEP_SPLIT = "\\x7c";
        internal const String BAIL_NAMVAL_SEP = "=";

        internal const String SUPPORT_SALES = "sales";
        internal const String SUPPORT_TECH = "technical";
        internal const String SUPPORT_ENHANCE = "enhancements";

        /// <summary>
        /// These type tags are chars, not strings, so 'd' here (double) cannot be mixed up with the
        /// string "d" of CONFIRM_DENY, and 'a' (array) with "a" of CONFIRM_APPROVE. The compiler
        /// rejects comparing them directly.
        /// </summary>
        internal const char CUSTOM_INT = 'i';
        internal const char CUSTOM_LONG = 'l';
        internal const char CUSTOM_STRING = 's';
        internal const char CUSTOM_BOOL = 'b';
        internal const char CUSTOM_CHAR = 'c';
        internal const char CUSTOM_DOUBLE = 'd';
        internal const char CUSTOM_MAP = 'm';
        internal const char CUSTOM_BINARY = 'y';
        internal const char CUSTOM_ARRAY = 'a';
        /// <summary>
        /// The mail confirmation modes are public, unlike most tokens near them, so code outside
        /// this assembly can pass them as plain integers.
        /// </summary>
        public const int CONFIRM_MAIL_BOTH = 0;
        public const int CONFIRM_MAIL_LINKONLY = 1;
        public const int CONFIRM_MAIL_CODEONLY = 2;
        public const int CONFIRM_MAIL_AUTO = 3763;

        /// <summary>
        /// Only new_user, pool, getkey and getmsgs count as reserved in IsReservedProduct. The
        /// other product names in this group return false there.
        /// </summary>
        internal const String PRODUCT_NEWUSER = "new_user";
        internal const String PRODUCT_LOCALDEV = "loc_devel";
        internal const String PRODUCT_REMOTEDEV = "rem_devel";
        internal const String PRODUCT_REMOTEAPI = "REMOTE_API_PRODUCT_PLACEHOLDER";
        internal const String PRODUCT_POOL = "pool";
        internal const String PRODUCT_GETKEY = "getkey";
        internal const String PRODUCT_GETMSGS = "getmsgs";
        internal const String PRODUCT_NOPRODUCT = "noproduct";

        /// <summary>
        /// This array is public, static and not readonly, so its contents can be changed at run
        /// time. IsInitialVariable reads whatever it holds at the moment of the call. Entries must
        /// be upper-case to ever match, because the input is upper-cased before the comparison.
        /// Each of the five names listed here is also a reserved variable.
        /// </summary>
        public static String[] initialVariables = {"AUTORENEW", "AUTOREFRESH",
                "MAX_EXEC", "WARN_EXEC", "APPLINK" };

        /// <summary>
        /// Each name in this group is checked by IsReservedVariable, case-sensitively. "NAME" is
        /// reserved but "Name" is not.
        /// </summary>
        internal const String VAR_MAX_EXEC = "MAX_EXEC";
        internal const String VAR_WARN_EXEC = "WARN_EXEC";
        internal const String VAR_GUID = "GUID";
        internal const String VAR_USERNAME = "NAME";
        internal const String VAR_EMAIL = "EMAIL";
        internal const String VAR_COMPANY_NAME = "COMPANY_NAME";
        internal const String VAR_LASTCORP = "LASTCORP";
        internal const String VAR_APPLINK = "APPLINK";
        internal const String VAR_APPID = "APPID";
        internal const String VAR_CUPID = "WH_CUPID";
        internal const String VAR_FNAME = "WH_FNAME";
        internal const String VAR_LNAME = "WH_LNAME";
        internal const String VAR_TIMEOUT = "WH_TIMEOUT";
        internal const String VAR_SERIAL = "USER_SERIAL";
        internal const String VAR_AUTORENEW = "AUTORENEW";
        internal const String VAR_AUTOREFRESH = "AUTOREFRESH";
        internal const String VAR_RENEW_DAYS = "RENEW_DAYS";
        internal const String VAR_LKX_KEYS = "LKX_KEYS";
        /// <summary>
        /// Any variable whose name starts with this prefix is reserved, for example "LKX_FOO".
        /// LKX_KEYS matches through this prefix as well as by its own name.
        /// </summary>
        internal const String VAR_LIB_PREFIX = "LKX_";

        internal const String RESELLER_PREFIX = "RES-";
        internal const String LICENSEE_PREFIX = "LIC-";

        /// <summary>
        /// Evaluates to 20480 at compile time.
        /// </summary>
        public const int MAX_UPLOAD_SIZE = 20 * 1024;

        /// <summary>
        /// 300 as a long. PAUSE below is 15 * 60, which folds to 900 at compile time.
        /// </summary>
        internal const long ROLLBACK_MARGIN = 300;
        internal const long PAUSE = 15 * 60;

        /// <summary>
        /// Maps any code to display text through one switch. Both server codes and connection codes
        /// can be passed. A value with no case falls through to the generic message at the end, so
        /// the method never returns null and never throws.
        /// </summary>
        public static String ResponseToString (int response) {
            switch (response) {
                case RESPONSE_OK:
                    return "Ok";
                case RESPONSE_MISSINGINPUT:
                    return "Missing Input";
                case RESPONSE_CLIENT_OUT_OF_DATE:
                    return "Client is out of date";
                case RESPONSE_CONFIRMATION_REQUIRED:
                    return "User confirmation is required - Check your e-mail";
                case RESPONSE_INTERNAL_ERROR:
                    // RESPONSE_INTERNAL_CLIENT_ERROR (42) has a separate text naming the client.
                    // Keep the two codes apart when reporting where a failure happened.
                    return "An internal error has occurred on the LM server";
                case RESPONSE_NO_FREE_LICENSES:
                    return "No free licenses available";
                case RESPONSE_INVALID_LICENSE:
                    return "Invalid or missing License";
                case RESPONSE_NEED_NEW_VERSION:
                    return "Need a new version of the product";
                case RESPONSE_NO_KEY:
                    return "No key found for product";
                case RESPONSE_NO_DECRYPT:
                    return "Unable to decrypt data";
                case RESPONSE_BAD_PASSWORD:
                    return "User password is incorrect";
                case RESPONSE_NEED_NEW_USER:
                    return "New user, need additional info";
                case RESPONSE_INVALID_COMPANY:
                    return "Unknown company specified";
                case RESPONSE_INVALID_PRODUCT:
                    return "Unknown product specified";
                case RESPONSE_INVALID_DAYS:
                    return "Invalid number of days specified";
                case RESPONSE_UNKNOWN_USER:
                    return "User is unknown";
                case RESPONSE_USER_ALREADY_EXISTS:
                    return "User already exists";
                case RESPONSE_BAD_RELEASE:
                    return "Not allowed to release license";
                case RESPONSE_RELEASED:
                    return "License has been released";
                case RESPONSE_EXPIRED:
                    return "License has expired and must be renewed";
                case RESPONSE_NO_RENEW:
                    return "License cannot be renewed";
                case RESPONSE_INVALID_MACHINE:
                    return "Unknown machine specified";
                case RESPONSE_EMAIL_ERROR:
                    return "Error occurred trying to send email";
                case RESPONSE_SALESCONFIRM_REQUIRED:
                    return "Sales confirmation is required - Check your e-mail";
                case RESPONSE_VERINFO:
                    return "New version information included in message";
                case RESPONSE_EXPIRED_DEMO:
                    return "Demo License has expired and must be renewed";
                case RESPONSE_NO_CONNECT:
                    return "Could not connect to server";
                case RESPONSE_NO_MACIDS:
                    return "No MAC address or Network card found";
                case RESPONSE_INVALID_APP:
                    return "Application name not found";
                case RESPONSE_APPINFO:
                    return "Application info included in message";
                case RESPONSE_INVALID_LOCKTYPE:
                    return "Invalid lock type";
                case RESPONSE_NOEXEC:
                    return "Could not execute application";
                case RESPONSE_INVALID_FILE:
                    return "Invalid file name";
                case RESPONSE_BAD_ARGUMENTS:
                    return "Invalid arguments to clientexec";
                case RESPONSE_NO_OUTFILE:
                    return "Output file not found";
                case RESPONSE_BAD_PULL:
                    return "Cannot return data when 'wait' is false";
                case RESPONSE_CONFIRM_EXPIRED:
                    return "User confirmation has timed out";
                case RESPONSE_PWD_MATCH:
                    return "New passwords do not match";
                case RESPONSE_INVALID_SUPPORT_TYPE:
                    return "Invalid support request type";
                case RESPONSE_EXCEEDED_MAX_EXEC:
                    return "Exceeded maximum execution limit for this license";
                case RESPONSE_BAD_REQUEST:
                    return "Invalid request type from client to server";
                case RESPONSE_EXCEEDED_WARN_EXEC:
                    return "Reached the execution warning limit for this license";
                case RESPONSE_INTERNAL_CLIENT_ERROR:
                    return "An internal error has occurred on the LM client";
                case RESPONSE_NO_LICENSES_FOR_CO:
                    // The compiler joins concatenated string literals into one constant, so each
                    // of these multi-line returns yields a single literal and builds no string at
                    // run time.
                    return
                        "The company code used has not purchased any licenses" +
                        " for this product";
                case RESPONSE_HASMESSAGES:
                    return "There are unread messages";
                case RESPONSE_NOMESSAGES:
                    return "There are no unread messages";
                case RESPONSE_BAD_MANUAL_REQ:
                    return "Cannot validate manual license request";
                case RESPONSE_ALREADY_HAVE_FLOAT:
                    return
                        "Cannot get demo; you already have a floating license";
                case RESPONSE_ALREADY_HAVE_LOCKED:
                    return
                        "Cannot get demo; you already have a checked-out license";
                case RESPONSE_MSGDATA_PARSE:
                    return "Error parsing registration data";
                case RESPONSE_VAR_INVALID:
                    return "Invalid variable name";
                case RESPONSE_VAR_RESERVED:
                    return "Cannot use reserved variable name";
                case RESPONSE_VAR_READONLY:
                    return "Variable is readonly";
                case RESPONSE_INVALID_CONFIRM:
                    return "This request has already been confirmed.";
                case RESPONSE_ALREADY_APPROVED:
                    return
                        "You have either already approved/denied, " +
                        "or don't have a valid user id.";
                case RESPONSE_RESTRICTED:
                    return
                        "You are not authorized to get licenses for this " +
                        "product from this company";
                case RESPONSE_DISABLED_RENEW:
                    return "License has expired and must be renewed";
                case RESPONSE_NOT_OWNER:
                    return "You are no longer the owner of this license";
                case RESPONSE_BAD_CLOCK:
                    return "The machine's time clock has been set back";
                case RESPONSE_DISABLED_RENEW_DEMO:
                    return "Demo License has expired and must be renewed";
                case RESPONSE_NO_PRODUCTS:
                    return "No products found for company";
                case RESPONSE_NO_CHECKOUTS:
                    return
                        "No checkouts allowed on licenses for this company";
                case RESPONSE_INVALID_PURGE:
                    return "Not allowed to purge this user";
                case RESPONSE_EMPTY_FILE:
                    return "File was empty when it reached the server";
                case RESPONSE_NO_FILE:
                    return "File does not exist or is not readable";
                case RESPONSE_FILE_TOO_BIG:
                    return
                        "File is larger than the maximum allowed size";
                case RESPONSE_NO_VARLIST:
                    return
                        "For a new report, must pass a list of variables";
                case RESPONSE_VARS_MISMATCH:
                    return
                        "Passed variable list does not match what's on the report";
                case RESPONSE_VMWARE:
                    return "Cannot use a checked-out license " +
                        "in a Virtual PC or VMWare";
                case RESPONSE_MACH_MISMATCH:
                    return "License was requested for a different machine";
                case RESPONSE_SESS_TIMEOUT:
                    return "Session has timed out";
                case RESPONSE_NO_COMPANY:
                    return "No company specified";
                case RESPONSE_NO_MORE_CHECKOUTS:
                    return
                        "No more checkouts allowed on licenses for this company" +
                        "; must use a floating license";
                case RESPONSE_IN_QUEUE:
                    return
                        "There are no free licenses currently," +
                        " but your request has been added to the queue and you" +
                        " will receive an email when a license becomes available";
                case RESPONSE_QUEUE_AVAIL:
                    return
                        "No free licenses available," +
                        " but you may place a request in queue";
                case RESPONSE_CONFIRM_IN_QUEUE:
                    return
                        "Your request has been added to the queue; you will" +
                        " receive an email when a license becomes available";
                case RESPONSE_BANNED_MACHINE:
                    return
                        "Your machine has been blacklisted.  Please" +
                        " contact Sales.";
                case RESPONSE_BANNED_USER:
                    return
                        "Your user account has been blacklisted.  Please" +
                        " contact Sales.";
                case RESPONSE_LOGONLY_VAR:
                    return
                        "The variable is log-only.";
                case RESPONSE_CANT_LOCK:
                    return
                        "Cannot set variables because queue is locked";
                case RESPONSE_TOO_MANY_VARS:
                    return
                        "Variable log has gotten too large;" +
                        " must renew license before you can continue.";
                case RESPONSE_CANT_WRITE_FILE:
                    return
                        "Cannot write to output file.";
                case RESPONSE_BATCH_DONE:
                    return
                        "Variable log sync has completed.";
                case RESPONSE_RESET_SENT:
                    return
                        "Password-reset email has been sent to you" +
                        " - check your e-mail.";
                case RESPONSE_NO_LIC_PERIOD:
                    return
                        "No licenses are available for the requested" +
                        " time period.";
                case RESPONSE_LICENSE_IS_BUNDLE:
                    return
                        "The license is a bundle";
                case CONNECT_OK:
                    return "Connect test succeeded";
                case CONNECT_FAILED:
                    return "Unable to talk to server";
                case CONNECT_NO_PROXY:
                    return "No proxy has been defined";
                case CONNECT_BAD_PROXY_DNS:
                    return "Proxy server's address was not found";
                case CONNECT_BAD_HOST_DNS:
                    return "Host server's address was not found";
                case CONNECT_CONN_EXCEPT:
                    return "Error on connect";
                case CONNECT_SVR_CLOSED:
                    return "Unexpected close of connection";
                case CONNECT_NEED_LOGIN:
                    return "Server requested a user login";
                case CONNECT_EXCEPT:
                    return "General error has occurred on request";
                case CONNECT_READ:
                    return "Cannot read from connection";
                case CONNECT_WRITE:
                    return "Cannot write to connection";
                case CONNECT_BAD_CHECKFILE:
                    return "Checkfile invalid on server connection test";
            }
            // Covers every value without a case, including negatives and gaps. For example, 600
            // yields "Unknown response: 600".
            return "Unknown response: " + response;
        }
        /// <summary>
        /// Returns true for the success codes (RESPONSE_OK and CONNECT_OK) and for codes that only
        /// report a state, such as confirmation needed, release done, attached version or
        /// application info, message status and queue placement. Every other value, including
        /// unknown numbers, counts as not informational.
        /// </summary>
        public static bool IsInfoMessage (int response) {
            if (response == RESPONSE_OK ||
                response == RESPONSE_CONFIRMATION_REQUIRED ||
                response == RESPONSE_SALESCONFIRM_REQUIRED ||
                response == RESPONSE_RELEASED ||
                response == RESPONSE_VERINFO ||
                response == RESPONSE_APPINFO ||
                response == RESPONSE_HASMESSAGES ||
                response == RESPONSE_NOMESSAGES ||
                response == RESPONSE_IN_QUEUE ||
                response == RESPONSE_CONFIRM_IN_QUEUE ||
                response == CONNECT_OK) {

                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns true for codes that mean the product has no usable license right now: invalid,
        /// expired or disabled renewals, the run limit reached, a clock set back, or any of the
        /// three queue states. Unknown numbers return false. The groups are not exclusive of
        /// IsInfoMessage, so a caller must choose which test to apply first.
        /// </summary>
        public static bool IsNoLicenseMessage (int response) {
            if (
                response == RESPONSE_INVALID_LICENSE ||
                response == RESPONSE_EXPIRED ||
                response == RESPONSE_EXPIRED_DEMO ||
                response == RESPONSE_EXCEEDED_MAX_EXEC ||
                response == RESPONSE_DISABLED_RENEW ||
                response == RESPONSE_DISABLED_RENEW_DEMO ||
                response == RESPONSE_BAD_CLOCK ||
                response == NLMConstants.RESPONSE_IN_QUEUE ||
                response == NLMConstants.RESPONSE_QUEUE_AVAIL ||
                response == NLMConstants.RESPONSE_CONFIRM_IN_QUEUE) {

                return true;
            }
            return false;
        }
        /// <summary>
        /// Null returns false instead of throwing. Equals compares ordinally and case-sensitively,
        /// so "pool" is reserved but "Pool" is not.
        /// </summary>
        public static bool IsReservedProduct (string product) {
            if (product == null)
                return false;
            if (product.Equals (NLMConstants.PRODUCT_NEWUSER) ||
                product.Equals (NLMConstants.PRODUCT_POOL) ||
                product.Equals (NLMConstants.PRODUCT_GETKEY) ||
                product.Equals (NLMConstants.PRODUCT_GETMSGS)) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Null returns false. A name is reserved if it exactly matches one of the VAR_ constants
        /// listed, or if it starts with the LKX_ prefix. Unlike IsInitialVariable, there is no case
        /// folding, so "maX_EXEC" is not reserved while "MAX_EXEC" is.
        /// </summary>
        public static bool IsReservedVariable (String varname) {
            if (varname == null)
                return false;
            // The name checks run in order and stop at the first match, so their order affects
            // only speed, not the result.
            if (varname.Equals (NLMConstants.VAR_MAX_EXEC) ||
                varname.Equals (NLMConstants.VAR_WARN_EXEC) ||
                varname.Equals (NLMConstants.VAR_GUID) ||
                varname.Equals (NLMConstants.VAR_USERNAME) ||
                varname.Equals (NLMConstants.VAR_EMAIL) ||
                varname.Equals (NLMConstants.VAR_COMPANY_NAME) ||
                varname.Equals (NLMConstants.VAR_LASTCORP) ||
                varname.Equals (NLMConstants.VAR_APPLINK) ||
                varname.Equals (NLMConstants.VAR_APPID) ||
                varname.Equals (NLMConstants.VAR_CUPID) ||
                varname.Equals (NLMConstants.VAR_FNAME) ||
                varname.Equals (NLMConstants.VAR_LNAME) ||
                varname.Equals (NLMConstants.VAR_TIMEOUT) ||
                varname.Equals (NLMConstants.VAR_SERIAL) ||
                varname.Equals (NLMConstants.VAR_RENEW_DAYS) ||
                varname.Equals (NLMConstants.VAR_LKX_KEYS) ||
                varname.Equals (NLMConstants.VAR_AUTORENEW) ||
                varname.Equals (NLMConstants.VAR_AUTOREFRESH) ||
                varname.StartsWith (NLMConstants.VAR_LIB_PREFIX)) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Null returns false. Otherwise the name is upper-cased and compared with each array entry
        /// in turn. "applink" becomes "APPLINK" and returns true.
        /// </summary>
        public static bool IsInitialVariable (String varname) {
            if (varname == null)
                return false;
            // Upper-casing makes the match case-insensitive, so "autorenew" counts as initial.
            // The invariant culture keeps 'i' as 'I' whatever the current culture is.
            varname = varname.ToUpperInvariant ();
            // A linear scan that returns at the first equal entry. An empty array makes every name
            // return false.
            for (int i = 0; i < initialVariables.Length; i++) {
                if (varname == initialVariables[i]) {
                    return true;
                }
            }
            return false;
        }
    }
}
