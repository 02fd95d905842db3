// The live values of a module page (iomtg, the Wago terminal page, and its Flex page iomtf): the
// requests for the shown module's signals and their answers go through iome.
public partial class iomjl
{
    internal readonly iome iomdi = new iome();
}
