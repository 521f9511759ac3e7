/*
 * Holds the four integer parts of a version, Major first.
 */
namespace GisTypeLib.Structures
{
    public struct s__Version
    {
        public int Major;
        public int Minor;
        public int BuildNumber;
        public int Revision;
    }
}
