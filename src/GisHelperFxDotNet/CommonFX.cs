/*
 * Converts four-part versions between the s__Version structure and dotted text, splits delimited
 * and hex strings, and recursively clears read-only flags, copies folders or grants group rights
 * on directories. Parsing strips square brackets, splits on dots and reads parts 0 to 3. The
 * directory helpers list entries with Directory.GetFileSystemEntries and call themselves for
 * subfolders. All methods are static, share no state, and any failure reaches the caller as a
 * rethrown exception.
 */
using GisTypeLib.Structures;
using System;
using System.Security;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Security.Principal;

namespace GisHelperFx
{
    public static class CommonFX
    {
        public static string CFX_Ver2String(s__Version p_ver)
        {
            try
            {
                return p_ver.Major.ToString() + "." + p_ver.Minor.ToString() + "." + p_ver.BuildNumber.ToString() + "."
                    + p_ver.Revision.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static s__Version CFX_String2Ver(String p_string)
        {
            try
            {
                s__Version result = new s__Version();
                // Brackets are removed wherever they occur, not only at the ends, before the dots
                // are split.
                p_string = p_string.Replace("[", String.Empty);
                p_string = p_string.Replace("]", String.Empty);
                string[] spl = p_string.Split('.');
                result.Major = Convert.ToInt32(spl[0]);
                result.Minor = Convert.ToInt32(spl[1]);
                result.BuildNumber = Convert.ToInt32(spl[2]);
                result.Revision = Convert.ToInt32(spl[3]);
                //   ([Major].[Minor].[Build].[Revision])
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Parses exactly like CFX_String2Ver, with the same bracket stripping and the same
        /// four-part requirement.
        /// </summary>
        public static s__Version CFX_String2VGist(String p_string)
        {
            try
            {
                s__Version result = new s__Version();
                p_string = p_string.Replace("[", "");
                p_string = p_string.Replace("]", "");
                string[] spl = p_string.Split('.');
                result.Major = Convert.ToInt32(spl[0]);
                result.Minor = Convert.ToInt32(spl[1]);
                result.BuildNumber = Convert.ToInt32(spl[2]);
                result.Revision = Convert.ToInt32(spl[3]);
                //   ([Major].[Minor].[Build].[Revision])
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Splits on a multi-character separator and trims only trailing whitespace from each
        /// piece. For "a ; b ;c" with ";" the result holds "a", " b", "c". The array always has 257
        /// slots, and unused ones stay null. Empty pieces between adjacent separators are kept as
        /// empty strings.
        /// </summary>
        public static string[] CFX_StringSpliTrim(string p_string, string p_splitter)
        {
            try
            {
                int x;
                int index = -1;
                string[] res = new string[257];
                string work = p_string;
                // Each pass cuts off the text before the separator and skips the separator's full
                // length, so the loop ends once no separator remains. A 258th piece would index
                // past the array and throw.
                while ((x = work.IndexOf(p_splitter)) >= 0)
                {
                    index++;
                    res[index] = work.Substring(0, x).TrimEnd();
                    work = work.Substring(x + p_splitter.Length);
                }
                // the text after the last splitter
                if (work.TrimEnd().Length > 0)
                {
                    index++;
                    res[index] = work.TrimEnd();
                }
                return res;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static string CFX_String2PaddedString(String p_string)
        {
            try
            {
                p_string = p_string.Replace("[", "");
                p_string = p_string.Replace("]", "");
                string[] spl = p_string.Split('.');
                return spl[0].PadLeft(4, '0') + spl[1].PadLeft(4, '0') + spl[2].PadLeft(4, '0')
                    + spl[3].PadLeft(4, '0');
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Clears the read-only attribute on files only; directory entries are never changed, just
        /// descended into when p_recursive is true. A missing directory counts as success.
        /// </summary>
        public static bool CFX_RemoveReadOnlyFlag(string p_dirpath, bool p_recursive)
        {
            try
            {
                if (!System.IO.Directory.Exists(p_dirpath))
                {
                    // no need to remove flag if non-exist this folder
                    return true;
                }

                var objects = System.IO.Directory.GetFileSystemEntries(p_dirpath);
                for (int i = 0; i < objects.Length; i++)
                {
                    // Any entry that is not an existing directory is treated as a file.
                    if (System.IO.Directory.Exists(objects[i]))
                    {
                        if (p_recursive)
                        {
                            CFX_RemoveReadOnlyFlag(objects[i], true);
                        }
                    }
                    else
                    {
                        System.IO.FileInfo objects_fi = new System.IO.FileInfo(objects[i]);
                        objects_fi.IsReadOnly = false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Adds an Allow rule granting Modify to the built-in Users group. Inheritance flags let
        /// new subfolders and files pick it up. A missing directory returns true without changes.
        /// </summary>
        public static bool CFX_SetUserGroupRights(string p_dirpath, bool p_recursive)
        {
            // add rights to any directory if possible.           
            try
            {
                if (!System.IO.Directory.Exists(p_dirpath))
                {
                    return true;
                }
                else
                {
                    // Get a DirectorySecurity object that represents the 
                    // current security settings.
                    DirectorySecurity dsecurity = System.IO.Directory.GetAccessControl(p_dirpath);

                    // Translating the well-known SID gives the group's account name on the local
                    // system rather than a fixed group name.
                    NTAccount userreference = (new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null).Translate(typeof(NTAccount))) as NTAccount;
                    FileSystemAccessRule rule_write_user = new FileSystemAccessRule(
                        userreference,
                        FileSystemRights.Modify,
                        InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                        PropagationFlags.None,
                        AccessControlType.Allow);

                    // Add the FileSystemAccessRule to the security settings. 
                    dsecurity.AddAccessRule(rule_write_user);

                    // Set the new access settings.
                    System.IO.Directory.SetAccessControl(p_dirpath, dsecurity);

                    return true;

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same steps as CFX_SetUserGroupRights, but grants FullControl to the built-in
        /// Administrators group.
        /// </summary>
        public static bool CFX_SetAdminGroupRights(string p_dirpath, bool p_recursive)
        {
            // add rights to any directory if possible.           
            try
            {
                if (!System.IO.Directory.Exists(p_dirpath))
                {
                    return true;
                }
                else
                {
                    // Get a DirectorySecurity object that represents the 
                    // current security settings.
                    DirectorySecurity dsecurity = System.IO.Directory.GetAccessControl(p_dirpath);

                    var adminreference = (new
                    SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null).Translate(typeof(NTAccount))) as
                    NTAccount;
                    FileSystemAccessRule rule_write_Admin = new FileSystemAccessRule(
                        adminreference,
                        FileSystemRights.FullControl,
                        InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                        PropagationFlags.None,
                        AccessControlType.Allow);

                    // Add the FileSystemAccessRule to the security settings. 
                    dsecurity.AddAccessRule(rule_write_Admin);

                    // Set the new access settings.
                    System.IO.Directory.SetAccessControl(p_dirpath, dsecurity);

                    return true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Copies p_sourcedir's contents into p_destdir, creating the destination first and
        /// overwriting files that already exist. It recurses into subfolders and stops with false
        /// if a nested copy returns false.
        /// </summary>
        public static bool CFX_CopyDir(string p_sourcedir, string p_destdir)
        {
            try
            {
                string destdirtmp = p_destdir;
                // The trailing separator lets later steps build child paths by appending the file
                // name directly.
                if (!destdirtmp.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                {
                    destdirtmp += System.IO.Path.DirectorySeparatorChar.ToString();
                }

                if (!System.IO.Directory.Exists(destdirtmp))
                {
                    System.IO.Directory.CreateDirectory(destdirtmp);
                }

                var objects = System.IO.Directory.GetFileSystemEntries(p_sourcedir);
                for (int i = 0; i < objects.Length; i++)
                {
                    string tmpname = objects[i];
                    // GetFileName on a subfolder path returns its last segment, so subfolders keep
                    // their names in the destination.
                    string tmpdestname = destdirtmp + System.IO.Path.GetFileName(tmpname);
                    if (System.IO.Directory.Exists(tmpname))
                    {
                        if (CFX_CopyDir(tmpname, tmpdestname))
                        {
                            continue;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        System.IO.File.Copy(tmpname, tmpdestname, true);
                    }

                }

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Parses semicolon-separated hex values, allowing dashes inside each value. For
        /// "0A-1B;FF;" the trailing semicolon is trimmed, giving "0A-1B" and "FF", which become
        /// 0x0A1B (2587) and 0xFF (255).
        /// </summary>
        public static ulong[] CFX_HexStrings2U64(string p_hs)
        {
            try
            {
                // split 
                var hsbyte = p_hs.TrimEnd(';').Split(';');
                ulong[] res = new ulong[hsbyte.Length];
                for (int i = 0; i < hsbyte.Length; i++)
                {
                    // HexNumber accepts no "0x" prefix. An empty piece, such as one from empty
                    // input, throws FormatException, and more than 16 hex digits overflows a
                    // ulong.
                    res[i] = ulong.Parse(hsbyte[i].Replace("-", string.Empty), System.Globalization.NumberStyles.HexNumber);

                }

                return res;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


    }
}
