/*
 * Interface for a table that reports its required height and refreshes its data.
 */
namespace PhasorDiagram
{
    interface ITable
    {
        int GetRequiredTableHeight();
        void UpdateDatasource();
    }
}
