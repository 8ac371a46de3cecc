using System.Windows.Forms;
using ralsaza;
using Xunit;

[Collection("MiredexDEF")]
public class LanguageTests
{
    [Fact]
    public void ShippedLanguageFileGivesLabelsAndDirection()
    {
        MiredexDEF.InitPaths();
        Assert.True(XmlApi.LoadXmlFile(MiredexDEF.MIREDEX_MAIN_PATH + "\\" + MiredexDEF.MIREDEX_NAME_LANGSRV));

        XmlApi.SetLangID(0);
        Assert.Equal(RightToLeft.No, XmlApi.GetRightToLeft());
        string strEnglish = XmlApi.GetLangLabel("tsValidate");
        // An unknown label gives a fixed fallback message rather than null or an exception.
        Assert.Equal("Something went wrong. Please try again!", XmlApi.GetLangLabel("noSuchLabel"));

        XmlApi.SetLangID(1);
        Assert.Equal(RightToLeft.Yes, XmlApi.GetRightToLeft());
        string strHebrew = XmlApi.GetLangLabel("tsValidate");
        Assert.NotEqual(strEnglish, strHebrew);
        Assert.NotEqual(XmlApi.GetLangLabel("noSuchLabel"), strHebrew);
        // Shows the real label was found and did not fall back.
        Assert.NotEqual("Something went wrong. Please try again!", strEnglish);
    }
}
