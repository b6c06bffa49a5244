/*
 * Tests the Functions helpers for cleaning names, splitting them into words, finding image files
 * on disk and building media paths. Each test gets its own folder under the temp path: the
 * constructor creates it and Dispose deletes it. xUnit builds a new instance for every test, so no
 * test sees another's files. MakeFile creates the empty files that the lookup tests search.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace COMMUNITYconverters.Tests
{
    public class FunctionsTests : IDisposable
    {
        /// <summary>
        /// The Guid keeps each instance's folder separate, so tests running in parallel never share
        /// files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "COMMUNITYconverters.Tests", Guid.NewGuid().ToString());

        public FunctionsTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // Deletes recursively because the tests create subfolders and files inside the folder.
            Directory.Delete(folder, true);
        }

        private string MakeFile(string name)
        {
            string path = Path.Combine(folder, name);
            // Creates any missing parent folder, so a name such as "Sub/doom.jpg" can be written
            // in one call.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "");
            return path;
        }

        [Fact]
        public void ScrubInvalidCharactersFromStringReplacesEachWithAnUnderscore()
        {
            // Each listed character becomes one underscore, while spaces and letters stay as they
            // are.
            Assert.Equal("Halo_ Reach _a_b_c_d_e_f_g_h_", Functions.ScrubInvalidCharactersFromString("Halo: Reach \\a/b*c?d\"e<f>g|h'"));
        }

        [Fact]
        public void GetWordsFromStringCutsAtTheFirstOrLastStopCharacter()
        {
            // With "(" the text is cut at a stop character; true keeps only the words before the
            // first "(", false keeps "USA" and drops only "Rev 1".
            Assert.Equal(new[] { "DOOM" }, Functions.GetWordsFromString("Doom (USA) (Rev 1)", "(", true));
            Assert.Equal(new[] { "DOOM", "USA" }, Functions.GetWordsFromString("Doom (USA) (Rev 1)", "(", false));
            // A "(" at the very start does not empty the result: "Beta" is kept along with "Doom".
            Assert.Equal(new[] { "BETA", "DOOM" }, Functions.GetWordsFromString("(Beta) Doom (USA)", "(", true));
        }

        [Fact]
        public void GetWordsFromStringSplitsAtPunctuationInUpperCase()
        {
            // An empty stop string means no cut; underscores, dots, "!" and runs of spaces split
            // words, letters are upper-cased and "É" comes back as "E".
            Assert.Equal(new[] { "SUPER", "MARIO", "64", "ELAN" }, Functions.GetWordsFromString(" super_mario.64!  Élan ", "", false));
        }

        [Fact]
        public void LocateFileNameIgnoresWordOrderAndCaseInSubfolders()
        {
            string file = MakeFile(Path.Combine("N64", "Super Zelda Mario (USA).png"));
            MakeFile("Super Mario.png");

            // The file is found in the N64 subfolder despite the word order and case; "Super
            // Mario.png" has no "ZELDA", so it does not match.
            Assert.Equal(file, Functions.LocateFileName(folder, "zelda MARIO super", 0, "(", true, ""));
        }

        [Fact]
        public void LocateFileNameTakesTheNthMatch()
        {
            string first = MakeFile("Doom.png");
            string second = MakeFile(Path.Combine("Sub", "doom.jpg"));

            // Index 1 and 2 each pick one match, but in no fixed order.
            string[] found = { Functions.LocateFileName(folder, "Doom", 1, "", false, ""), Functions.LocateFileName(folder, "Doom", 2, "", false, "") };

            // The results are sorted by length to compare them: the root "Doom.png" path is
            // shorter than "Sub/doom.jpg".
            Assert.Equal(new[] { first, second }, found.OrderBy(f => f.Length));
            // An index past the last match gives an empty string.
            Assert.Equal("", Functions.LocateFileName(folder, "Doom", 3, "", false, ""));
        }

        [Fact]
        public void LocateFileNameFavoursTheExtensionThenTakesAnyType()
        {
            MakeFile("Doom.png");
            string doomJpg = MakeFile("Doom.jpg");
            string quakePng = MakeFile("Quake.png");

            Assert.Equal(doomJpg, Functions.LocateFileName(folder, "Doom", 0, "", false, ".jpg"));
            // When no file has the favoured extension, a file of another type is returned.
            Assert.Equal(quakePng, Functions.LocateFileName(folder, "Quake", 0, "", false, ".jpg"));
        }

        [Fact]
        public void LocateFileNameTellsOfAMissingFolderOrNoMatch()
        {
            MakeFile("Doom.png");

            // A missing folder returns the text "Path not found" rather than throwing.
            Assert.Equal("Path not found", Functions.LocateFileName(Path.Combine(folder, "Missing"), "Doom", 0, "", false, ""));
            Assert.Equal("", Functions.LocateFileName(folder, "Quake", 0, "", false, ".png"));
        }

        [Fact]
        public void ConvertUriToLocalLeavesAPlainPathUnchanged()
        {
            Assert.Equal("/themes/Demo/Images/Logo.png", Functions.ConvertUriToLocal("/themes/Demo/Images/Logo.png"));
        }

        [Fact]
        public void ReturnFileNameBuildsThePathForEachSelection()
        {
            // "Platform Or Playlist" uses the playlist when one is set; otherwise it uses the
            // platform.
            Assert.Equal("/media/Favourites.png", Functions.ReturnFileName("/media", "Favourites", "Nintendo 64", "Super Mario 64", "Platform Or Playlist", ".png"));
            Assert.Equal("/media/Nintendo 64.png", Functions.ReturnFileName("/media", "", "Nintendo 64", "Super Mario 64", "Platform Or Playlist", ".png"));
            Assert.Equal("/media/Nintendo 64.png", Functions.ReturnFileName("/media", "Favourites", "Nintendo 64", "Super Mario 64", "Platform", ".png"));
            Assert.Equal("/media/Games/Nintendo 64/Super Mario 64.png", Functions.ReturnFileName("/media", "", "Nintendo 64", "Super Mario 64", "Game", ".png"));
            // Any other selection is used as the file name itself, and the extension argument is
            // ignored.
            Assert.Equal("/media/Logo.jpg", Functions.ReturnFileName("/media", "", "Nintendo 64", "Super Mario 64", "Logo.jpg", ".png"));
        }

        [Fact]
        public void ReturnFileNameGivesNothingForAMissingPart()
        {
            // When a part that the selection needs is empty, the result is an empty string.
            Assert.Equal("", Functions.ReturnFileName("/media", "", "", "Super Mario 64", "Platform Or Playlist", ".png"));
            Assert.Equal("", Functions.ReturnFileName("/media", "Favourites", "", "Super Mario 64", "Platform", ".png"));
            Assert.Equal("", Functions.ReturnFileName("/media", "", "Nintendo 64", "", "Game", ".png"));
            Assert.Equal("", Functions.ReturnFileName("/media", "", "Nintendo 64", "Super Mario 64", "", ".png"));
        }
    }
}
