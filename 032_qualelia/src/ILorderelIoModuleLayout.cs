/// <summary>A page that shows the layout of a module: Set gives it the module (or the unit holding it), Revert drops its edits.</summary>
public interface ILorderelIoModuleLayout
{
    void Revert();

    void Set(object module, object unit);
}
