/*
 * xUnit tests fix CommonFX behaviour for plain and bracketed version text, fixed-width padding,
 * split-and-trim into a fixed-size array, hex parsing, folder copying and clearing the read-only
 * flag. Each test instance gets its own temp root, and MakeFile builds files under it. Dispose
 * clears read-only flags under that root before deleting it.
 */
using GisHelperFx;
using GisTypeLib.Structures;
using System;
using System.IO;
using Xunit;

namespace GisHelperFxDotNet.Tests
{
    public class CommonFXTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps each root apart from other tests and earlier runs. The
        /// folder exists only once MakeFile creates something in it.
        /// </summary>
        private readonly string m_root = Path.Combine(Path.GetTempPath(), "CommonFXTests" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(m_root))
            {
                // Flags are cleared first because read-only files left by the tests can block the
                // recursive delete.
                CommonFX.CFX_RemoveReadOnlyFlag(m_root, true);
                Directory.Delete(m_root, true);
            }
        }

        /// <summary>
        /// Creates any missing parent folders, writes the text, sets the given attributes and
        /// returns the full path under the root.
        /// </summary>
        private string MakeFile(string p_relpath, string p_text, FileAttributes p_attributes)
        {
            string path = Path.Combine(m_root, p_relpath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, p_text);
            File.SetAttributes(path, p_attributes);
            return path;
        }

        [Fact]
        public void Ver2String_JoinsTheFourParts()
        {
            s__Version ver = new s__Version { Major = 1, Minor = 2, BuildNumber = 3, Revision = 4 };
            Assert.Equal("1.2.3.4", CommonFX.CFX_Ver2String(ver));
        }

        [Fact]
        public void String2Ver_And_String2VGist_ReadPlainAndBracketedForms()
        {
            foreach (Func<string, s__Version> parse in new Func<string, s__Version>[] { CommonFX.CFX_String2Ver, CommonFX.CFX_String2VGist })
            {
                Assert.Equal("1.2.3.4", CommonFX.CFX_Ver2String(parse("1.2.3.4")));
                Assert.Equal("10.20.30.40", CommonFX.CFX_Ver2String(parse("[10].[20].[30].[40]")));
                Assert.Throws<FormatException>(() => parse("1.x.3.4"));
            }
        }

        [Fact]
        public void String2PaddedString_PadsEachPartToFourPlaces()
        {
            // Each part is zero-padded to four digits, so 1, 22, 333 and 4444 become 0001, 0022,
            // 0333 and 4444, joined with no separator.
            Assert.Equal("0001002203334444", CommonFX.CFX_String2PaddedString("1.22.333.4444"));
        }

        [Fact]
        public void StringSpliTrim_KeepsEveryPieceTrimmed()
        {
            string[] res = CommonFX.CFX_StringSpliTrim("a ;b ;c;", ";");
            // The result always has 257 slots. Slots past the last piece stay null, and the empty
            // text after a trailing separator is not stored.
            Assert.Equal(257, res.Length);
            Assert.Equal(new string[] { "a", "b", "c", null }, new string[] { res[0], res[1], res[2], res[3] });

            // A two-character separator also works, and the space left before it is trimmed.
            res = CommonFX.CFX_StringSpliTrim("one , two, ", ", ");
            Assert.Equal(new string[] { "one", "two", null }, new string[] { res[0], res[1], res[2] });

            res = CommonFX.CFX_StringSpliTrim("a;b ", ";");
            Assert.Equal(new string[] { "a", "b", null }, new string[] { res[0], res[1], res[2] });
        }

        [Fact]
        public void HexStrings2U64_ReadsEachHexValue()
        {
            // Each semicolon-ended entry is read as one hex number with its dashes dropped, so
            // 0A-0B gives 0x0A0B, which is 2571.
            Assert.Equal(new ulong[] { 1, 2571 }, CommonFX.CFX_HexStrings2U64("00-01;0A-0B;"));
        }

        [Fact]
        public void CopyDir_CopiesTheTreeIntoANewTargetAndOverwrites()
        {
            MakeFile(Path.Combine("src", "a.txt"), "a", FileAttributes.Normal);
            MakeFile(Path.Combine("src", "sub", "b.txt"), "b", FileAttributes.Normal);
            // Two missing folder levels check that the whole target path is created.
            string target = Path.Combine(m_root, "dest", "deeper");

            Assert.True(CommonFX.CFX_CopyDir(Path.Combine(m_root, "src"), target));
            File.WriteAllText(Path.Combine(target, "a.txt"), "old");
            // The second copy, given a trailing separator, must overwrite the changed file.
            Assert.True(CommonFX.CFX_CopyDir(Path.Combine(m_root, "src"), target + Path.DirectorySeparatorChar));

            Assert.Equal("a", File.ReadAllText(Path.Combine(target, "a.txt")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(target, "sub", "b.txt")));
        }

        [Fact]
        public void RemoveReadOnlyFlag_ClearsSubFoldersOnlyWhenRecursive()
        {
            string top = MakeFile("top.txt", "t", FileAttributes.ReadOnly);
            string sub = MakeFile(Path.Combine("sub", "sub.txt"), "s", FileAttributes.ReadOnly);

            Assert.True(CommonFX.CFX_RemoveReadOnlyFlag(m_root, false));
            Assert.Equal(FileAttributes.Normal, File.GetAttributes(top));
            // The non-recursive call leaves the sub-folder file read-only.
            Assert.Equal(FileAttributes.ReadOnly, File.GetAttributes(sub) & FileAttributes.ReadOnly);

            Assert.True(CommonFX.CFX_RemoveReadOnlyFlag(m_root, true));
            Assert.Equal(FileAttributes.Normal, File.GetAttributes(sub));
        }

        [Fact]
        public void FolderCalls_GiveTrueForAMissingFolder()
        {
            // m_root has not been created in this test, so each call sees a missing folder and
            // still returns true.
            Assert.True(CommonFX.CFX_RemoveReadOnlyFlag(m_root, true));
            Assert.True(CommonFX.CFX_SetUserGroupRights(m_root, true));
            Assert.True(CommonFX.CFX_SetAdminGroupRights(m_root, true));
        }
    }
}
