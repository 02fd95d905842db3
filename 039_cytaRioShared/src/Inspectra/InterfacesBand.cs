/*
 * Band contracts: a named, numbered item that reports whether it is used and builds expression
 * info for a placeholder type, band metadata with lookup of a band's name by number, and a band's
 * position.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using qualelia.Expressions.Data;
using qualelia.Expressions.Functions;

namespace cytaRio.Shared.Inspectra
{
    public interface INameAndNumber
    {
        string Name { get; }
        int Number { get; }
        
        bool IsUsed { get; }
        ExpressionInfo GetExpressionInfo(SpecialPlaceholderType placeholderType);
        
    }

    /// <summary>
    /// Used in combination
    /// </summary>
    public interface IBandMetadata
    {
        string GetNameOfBand(int bandNumber);
        bool TeachBands { get; }
        List<BandMetadata> BandMetadata { get; set; }
    }

    public interface IBandWithPosition
    {
        BandPosition Position { get; }
    }

    /// <summary>
    /// Left is 0, Right 1 and Center 2, so a default field holds Left.
    /// </summary>
    [Serializable]
    public enum BandPosition
    {
        Left,
        Right,
        Center
    }
}
