/*
 * Supplies one fixed file name. Start reports it once through FileFound, and GetFile ignores the
 * selected index.
 */
namespace qualelia.Client.View.Plr.ViewObjects.SimplePicture.Mode
{
    internal class StaticMode : PathMode
    {
        private string fileName;

        public StaticMode(string fileName)
        {
            this.fileName=fileName;
        }

        public override void Start()
        {
            UpdateFile();
        }

        protected override string GetFile(int selectNewest)
        {
            return fileName;
        }
    }
}
