/*
 * A fixed-size array of values tagged with a result number. Index checks make out-of-range writes
 * do nothing and out-of-range reads return 0.
 */
namespace cytaRio.Shared.Inspectra
{

[System.Serializable]
public class IncycleAIOutputResult
{
   private int resultNumber;
   private double[] values;

   public IncycleAIOutputResult(int resultNumber, int nrValues)
   {
      this.resultNumber = resultNumber;
      // nrValues fixes the length for the object's lifetime; a negative count makes the array
      // creation throw OverflowException.
      values = new double[nrValues];
   }

   public void SetValue(int index, double value)
   {
      if (index >= 0 && index < values.Length)
      {
         values[index] = value;
      }
   }

   public double GetValue(int index)
   {
      if (index >= 0 && index < values.Length)
      {
         return values[index];
      }
      return 0;
   }

   public int ResultNumber
   {
      get { return resultNumber; }
   }
}

}
