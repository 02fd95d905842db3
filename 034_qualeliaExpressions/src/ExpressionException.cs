using System;

namespace qualelia.Expressions
{
    //during compilation, character pointers must be used
    //this class copies the error message etc. from RawExpressionException so that
    //it can be used in for example parts of the GUI that can not programming in unsafe code;
    public class ExpressionException : Exception
    {
        /// <summary>
        /// Position of the error within Expression, kept as an index instead of the raw pointer so
        /// it is usable from safe code.
        /// </summary>
        public string Expression;
        public int ErrorPos;
        public string SpecificMessage = "";

        public ExpressionException(string e, int err)
            : base(RawExpressionException.GeneralMessage)
        {
            this.Expression = e;
            this.ErrorPos = err;
        }

        public ExpressionException(string e, int err, string specificMessage)
            : base(RawExpressionException.GeneralMessage)
        {
            this.Expression = e;
            this.ErrorPos = err;
            // Null or empty messages keep the default "", so SpecificMessage is never null.
            if (!string.IsNullOrEmpty(specificMessage))
            {
                SpecificMessage = specificMessage;
            }
        }
    }
}
