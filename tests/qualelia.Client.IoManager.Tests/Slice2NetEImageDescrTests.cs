using qualelia;
using qualelia.IoConfiguration.qualeliaNetE;
using Xunit;

public class Slice2NetEImageDescrTests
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
}
