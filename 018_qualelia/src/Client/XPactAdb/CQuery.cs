/*
 * Presents a two-dimensional object array from the COM calls as a forward cursor, with rows in the
 * first dimension and columns in the second. The cursor starts before the first row, so Next must
 * return true before GetStr or GetInt is used.
 */
namespace qualelia.Client.XPactAdb
{
    /// <summary>
    /// Objekt zum Lesen von Abfrageergebnissen.
    /// </summary>
    internal class CQuery
    {
        private object[,] d;
        private int rowNr;
        private int rows;

        public CQuery()
        {
            d = new object[0, 0];
            rowNr = -1;
            rows = 0;
        }

        public CQuery(System.Array data)
        {
            d = data as object[,];
            rowNr = -1;
            // A non-null array that is not an object[,] makes d null, and GetLength then throws.
            rows = d.GetLength(0);
        }

        public bool Next()
        {
            rowNr++;
            return rowNr < rows;
        }

        public void Reset()
        {
            rowNr = -1;
        }

        public string GetStr(int colNr)
        {
            return d[rowNr, colNr] as string;
        }

        public int GetInt(int colNr)
        {
            // Unboxes directly, so the cell must hold a boxed int; other numeric types throw.
            return (int)d[rowNr, colNr];
        }

        public int CurrentRow
        {
            get
            {
                return rowNr;
            }
            set
            {
                rowNr = value;
            }
        }

        public int Count
        {
            get
            {
                return rows;
            }
        }
    }
}
