/*
 * Runs each CommonFX helper once and prints its result. It parses and prints a version, pads a
 * version, splits and trims a list, and reads hex values. It then builds a throwaway tree under
 * the temp folder with a read-only file, clears the flag, copies the tree, and deletes both trees.
 */
using GisHelperFx;
using GisTypeLib.Structures;
using System;
using System.IO;

namespace GisHelperFxExample
{
    public static class Program
    {
        public static void Main()
        {
            s__Version ver = CommonFX.CFX_String2Ver("[1].[2].[3].[4]");
            Console.WriteLine("CFX_String2Ver: " + CommonFX.CFX_Ver2String(ver));
            Console.WriteLine("CFX_String2PaddedString: " + CommonFX.CFX_String2PaddedString("1.22.333.4444"));
            string[] pieces = CommonFX.CFX_StringSpliTrim("a ;b ;c;", ";");
            // Only the first three slots are joined because the returned array holds null entries
            // after the pieces.
            Console.WriteLine("CFX_StringSpliTrim: " + String.Join("|", pieces[0], pieces[1], pieces[2]));
            Console.WriteLine("CFX_HexStrings2U64: " + String.Join(", ", CommonFX.CFX_HexStrings2U64("00-01;0A-0B;")));

            string source = Path.Combine(Path.GetTempPath(), "GisHelperFxExample");
            string target = source + "Copy";
            string file = Path.Combine(source, "sub", "a.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "a");
            // The file is made read-only so that the following clear has something to change.
            File.SetAttributes(file, FileAttributes.ReadOnly);
            Console.WriteLine("CFX_RemoveReadOnlyFlag: " + CommonFX.CFX_RemoveReadOnlyFlag(source, true));
            Console.WriteLine("CFX_CopyDir: " + CommonFX.CFX_CopyDir(source, target) + ", " + File.ReadAllText(Path.Combine(target, "sub", "a.txt")));
            Directory.Delete(source, true);
            Directory.Delete(target, true);
        }
    }
}
