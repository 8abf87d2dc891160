/*
 * Holds a reference range as four strings, each starting empty rather than null.
 */
namespace xEmr
{
    public class ReferenceRange
    {
        public string rflag = string.Empty;
        public string rlow = string.Empty;
        public string rhigh = string.Empty;
        public string rrstring = string.Empty;

        public ReferenceRange() { }
    }
}
