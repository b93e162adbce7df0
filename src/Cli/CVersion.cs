/*
 * Holds a four-part version number and converts it to and from a native cVersion, which is laid
 * out as four consecutive 32-bit ints with major first.
 */
using Eng;

namespace Cli
{
    public class CVersion
    {
        public CVersion(uint uMaj, uint uMin, uint uRev, uint uBld)
        {
            this.uMaj = uMaj;
            this.uMin = uMin;
            this.uRev = uRev;
            this.uBld = uBld;
        }

        public CVersion()
        {
            uMaj = 0;
            uMin = 0;
            uRev = 0;
            uBld = 0;
        }

        unsafe public void to_eng(cVersion *p)
        {
            *((int*)p + 0) = (int)uMaj;
            *((int*)p + 1) = (int)uMin;
            *((int*)p + 2) = (int)uRev;
            *((int*)p + 3) = (int)uBld;
        }

        public string to_string()
        {
            return System.String.Format("{0}.{1}.{2}.{3}", uMaj, uMin, uRev, uBld);
        }

        /// <summary>
        /// Reads the same four int slots that to_eng writes, at bytes 0, 4, 8 and 12, and returns
        /// this for chaining.
        /// </summary>
        unsafe public Cli.CVersion op_Assign(Eng.cVersion *r)
        {
            uMaj = (uint)(*(int *)r);
            uMin = (uint)(*((int *)r + 1));
            uRev = (uint)(*((int *)r + 2));
            uBld = (uint)(*((int *)r + 3));
            return this;
        }

        /// <summary>
        /// True only when all four parts match; a null r throws NullReferenceException.
        /// </summary>
        public bool equals(Cli.CVersion r)
        {
            if (uMaj == r.uMaj && uMin == r.uMin && uRev == r.uRev && uBld == r.uBld)
                return true;
            return false;
        }

        public uint uMaj;

        public uint uMin;

        public uint uRev;

        public uint uBld;
    }
}
