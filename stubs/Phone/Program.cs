// Stand-in for the phone: `dotnet run --project stubs/Phone` starts the app and reads one command a
// line on standard input (see README.md); the end of input closes the app.
using System;

namespace Phone
{
    public static class Program
    {
        public static int Main()
        {
            try
            {
                Device device = new Device();
                string line;
                while (device.Running && ((line = Console.ReadLine()) != null))
                {
                    device.Execute(line);
                }
                if (device.Running)
                {
                    device.Close();
                }
                return 0;
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                return 1;
            }
        }
    }
}
