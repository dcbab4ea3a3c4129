/*
 * Checks that ResourceManager.getLanguage picks a key's text for the given language code, returns
 * the code itself for an unknown key, and turns escaped line breaks into real ones.
 */
using iCheck.Resources;
using Xunit;

namespace iCheck.Tests
{
    public class ResourceManagerTests
    {
        [Fact]
        public void GetLanguageReadsTheTextOfTheLanguageAndFallsBackToTheCode()
        {
            Assert.Equal("닫기", ResourceManager.getLanguage("lblClose", "ko"));
            Assert.Equal("閉じる", ResourceManager.getLanguage("lblClose", "jp"));
            Assert.Equal("Close", ResourceManager.getLanguage("lblClose", "en"));
            Assert.Equal("jp", ResourceManager.getLanguage("noSuchKey", "jp"));
            // A literal \n in the text becomes a line break.
            Assert.Contains("\n", ResourceManager.getLanguage("msgDeleteRunProgram", "en"));
        }
    }
}
