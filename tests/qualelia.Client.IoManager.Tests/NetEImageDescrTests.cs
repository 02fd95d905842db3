using qualelia;
using qualelia.IoConfiguration.qualeliaNetE;
using Xunit;

public class NetEImageDescrTests
{
    // The qualeliaNet-E image description dialog shows a fragmented image and writes back the
    // values of the fragmented mode only; the unfragmented field keeps its earlier value.
    [Fact]
    public void DialogWritesBackTheFragmentedImage()
    {
        using (var dialog = new iomaqq())
        {
            dialog.ioma(new IBANETECFG_IMG_DESCR { TotalSizeOfImage = 4096, Fragmented = true, FragmentSize = 512, NumOfFragments = 8 });
            var saved = new IBANETECFG_IMG_DESCR { NumOfImagesAFrame = 3 };
            dialog.iomb(saved);

            Assert.True(saved.Fragmented);
            Assert.Equal(4096u, saved.TotalSizeOfImage);
            Assert.Equal(512, saved.FragmentSize);
            Assert.Equal(8, saved.NumOfFragments);
            Assert.Equal(3, saved.NumOfImagesAFrame);
        }
    }

    // A fragment size typed above 65535 (the box allows up to 16777216) is saved as the largest size the
    // description holds instead of failing the save.
    [Fact]
    public void ALargeFragmentSizeIsSavedAsTheLargestOne()
    {
        using (var dialog = new iomaqq())
        {
            dialog.ioma(new IBANETECFG_IMG_DESCR { TotalSizeOfImage = 4096, Fragmented = true, FragmentSize = 512, NumOfFragments = 8 });
            qualelia.Client.IoManager.Tests.WindowPages.Find<System.Windows.Forms.NumericUpDown>(dialog, "numFragSize").Value = 70000;
            var saved = new IBANETECFG_IMG_DESCR();
            dialog.iomb(saved);

            Assert.Equal(ushort.MaxValue, saved.FragmentSize);
        }
    }
}
