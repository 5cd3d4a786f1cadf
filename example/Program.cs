// The phone's part of a start: create the manifest's App, raise Launching, show the start page
// that the manifest names, print it, and close the app.
using System;
using Microsoft.Phone;

namespace CosmeticCase.Example
{
    public static class Program
    {
        public static void Main()
        {
            new App();
            PhoneHost.Start();
            Console.Write(PhoneHost.Screen());
            PhoneHost.Close();
        }
    }
}
