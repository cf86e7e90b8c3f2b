/*
 * Plain data holder for a license's one-character type, expiration and remaining days and hours,
 * returned by LicenseClient.GetLicenseInfo; properties read and write fields without checks.
 */
using System;
using System.Runtime.InteropServices;

namespace TelveVex.NitroLicense
{
  [ClassInterface(ClassInterfaceType.AutoDual)]
  public class License
  {
    private char _type;
    private DateTime _expiration;
    private int _daysLeft;
    private int _hoursLeft;

    public char Type      { get {return _type;} set {_type = value;}}
    public DateTime Expiration  { get {return _expiration;} set {_expiration = value;}}
    public int DaysLeft    { get {return _daysLeft;}  set {_daysLeft = value;}}
    public int HoursLeft    { get {return _hoursLeft;} set {_hoursLeft = value;}}
  }
}
