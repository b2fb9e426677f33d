using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace ConsoleApplication1.Tests
{
    // Starts the device stand-in on port 7000 of its own host and ends it when the tests are done.
    public class Device : IDisposable
    {
        readonly Process process = Process.Start(new ProcessStartInfo(
            Path.Combine(AppContext.BaseDirectory, "../../../../stubs/device"), "7000")
            { RedirectStandardOutput = true });

        public Device() => process.StandardOutput.ReadLine();

        public void Dispose() => process.Kill(true);
    }

    public class ProgramTests : IClassFixture<Device>
    {
        static string Run(params string[] args)
        {
            var info = new ProcessStartInfo("dotnet")
                { RedirectStandardOutput = true, WorkingDirectory = AppContext.BaseDirectory };
            info.ArgumentList.Add("ConsoleApplication1.dll");
            foreach (var arg in args) info.ArgumentList.Add(arg);
            using var process = Process.Start(info);
            // Reading all output before WaitForExit keeps a full pipe buffer from stalling both
            // processes.
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }

        [Fact]
        public void ReplyIsPrintedAsStatus() =>
            Assert.Equal("\r\nStatus: OK POWER ON\n", Run("169.254.7.2:7000", "power on"));

        [Fact]
        public void SilentDeviceTimesOut() =>
            Assert.Equal("Timed Out\n", Run("169.254.7.2:7001", "power on"));

        [Fact]
        public void OneArgumentGivesTheErrorLine() =>
            Assert.Equal("Error,please enter 2 arguments - /remoteIP:port COMMAND/\n", Run("169.254.7.2:7000"));
    }
}
