using System;

namespace Welravia.Tests
{
    /// <summary>The site that the test command starts (start.sh behind nginx).</summary>
    public static class TestSite
    {
        public static string Url
        {
            get { return Environment.GetEnvironmentVariable("WELRAVIA_URL") ?? "http://127.0.0.1:8080"; }
        }
    }
}
