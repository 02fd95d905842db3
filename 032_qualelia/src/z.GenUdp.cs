using DevExpress.XtraGrid.Views.Grid;

// The signal grid under the name the Padu16M module page uses for its view.
public partial class z
{
    public GridView GridView => this.iomb;
}
