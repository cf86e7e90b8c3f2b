using System;
using TelveVex.NitroLicense;

// What an application does at start-up: validate its licence, and ask for one when it has none.
class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 4)
        {
            Console.WriteLine("usage: StartupCheck <product> <version> <email> <password>");
            return 1;
        }
        string product = args[0], version = args[1], email = args[2], password = args[3];

        int code = LicenseClient.Validate(product, version);
        Console.WriteLine("Validate: " + code + " " + NLMConstants.ResponseToString(code));
        if (NLMConstants.IsNoLicenseMessage(code))
        {
            code = LicenseClient.GetLicense(email, password, "", product, version, "F", 0, "");
            Console.WriteLine("GetLicense: " + code + " " + NLMConstants.ResponseToString(code));
        }
        return 0;
    }
}
