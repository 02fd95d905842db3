// The grid layout keeper (qualelia.IoConfiguration.GridLayout) under the name the Sinumerik diagnostics grid
// uses: Key is the layout's tag, Detach unhooks it from the grid, Reload reads the saved layout again.
global using GridLayoutManager = qualelia.IoConfiguration.GridLayout;

public static class GridLayoutManagerCalls
{
    extension(qualelia.IoConfiguration.GridLayout layout)
    {
        public string Key => layout.Tag;

        public void Detach() => layout.Dispose();

        public void Reload() => layout.ReadValues();
    }
}
