/// <summary>Gives the configuration templates by name: the local file's path or the template's XML.</summary>
internal interface IConfigTemplateProvider
{
    string GetTemplatePath(string name);

    System.Xml.XmlNode GetTemplate(string name, int type);
}
