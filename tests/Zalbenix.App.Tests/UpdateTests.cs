using Xunit;

namespace Zalbenix.App.Tests
{
    // The page asks for the update; the update state comes from the DRM library (CheckUpdate),
    // whose signature check refuses the unsigned stand-in: the update ends with an update error.
    public class UpdateTests
    {
        [Fact]
        public void UpdateCheckGoesThroughTheDrmAndEndsAtItsRefusal()
        {
            using (var app = new ZalbenixProcess())
            {
                string cfg = app.Config("CheckUpdate", "<html><body><p id=\"status\"></p></body></html>", "", null,
                    "<Update><Modules><Module><Modulename>Zalbenix</Modulename><Versiontarget>zalbenix.exe</Versiontarget></Module></Modules></Update>");
                string output = app.Drive(ZalbenixProcess.Request("CheckUpdate", cfg), "internal|updateinfo|0|");

                Assert.Contains("Error: DRM Handler Check signature: CN=\"\" Signature=\"False\"", app.Log);
                Assert.Contains("Error: calling DrmHandler.PerformRequest(): CheckUpdate", app.Log);
                Assert.Contains("call internal|updateinfo|0| => 0", output);
                Assert.DoesNotContain("Set ExitCode: 10", app.Log); // none of the update codes 100-103
            }
        }
    }
}
