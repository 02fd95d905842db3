/*
 * Pairs a configuration bit with an element index for a tree node; GetItem rebuilds an array
 * element from the array, its handle and that index, or returns a non-array bit unchanged.
 */
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    class CSymbolArrayIndex
    {
        public CSymbolIOConfigurationBit m_bit;
        public int index;

        public CSymbolArrayIndex(CSymbolIOConfigurationBit bit, int i)
        {
            m_bit = bit;
            index = i;
        }

        public CSymbolIOConfigurationBit GetItem()
        {
            var array = m_bit as CSymbolIOConfigurationArray;
            if (array != null)
                return new CSymbolIOConfigurationArray(array, array.GetHandle(), index);
            else
                return m_bit;
        }
    }
}
