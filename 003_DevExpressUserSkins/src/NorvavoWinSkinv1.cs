/*
 * Exposes one read-only property returning two fixed strings, the second ending in a dot.
 */
namespace DevExpress.UserSkins
{
    public class NorvavoWinSkinv1
    {
        public NorvavoWinSkinv1()
        {
        }

        public string[] SkinInfo1
        {
            get
            {
                // Each read builds a fresh array, so a caller's edits never reach later reads.
                string[] info = new string[2];
                info[0] = "Norvavo";
                info[1] = "norvavo.";
                return info;
            }
        }
    }
}
