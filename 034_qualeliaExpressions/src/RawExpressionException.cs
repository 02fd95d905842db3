/*
 * Parse error raised while scanning the expression text through char pointers; Expression points
 * at the character where parsing failed. An error carries either the shared GeneralMessage or a
 * localized specific message, which also becomes the exception message. ExpressionException uses
 * GeneralMessage as its base message as well.
 */
using System;
using qualelia.Expressions.Functions;
using qualelia.Expressions.Plugin;
using qualelia.Utility;

namespace qualelia.Expressions
{
    internal class RawExpressionException : Exception
    {
        public	unsafe char* Expression; //position where error occurred
        public string SpecificMessage = string.Empty;
        //message to show
        public static string GeneralMessage = "Expression parse error"; 
		

        //CONSTRUCTORS
        public unsafe RawExpressionException(char* p) : base(GeneralMessage)
        {
            this.Expression = p;
        }

        public unsafe RawExpressionException(char* p, string specificMessage) : base(specificMessage)
        {
            this.Expression = p;
            SpecificMessage = specificMessage;
        }

        //FUNCTIONS THAT CREATE EXCEPTIONS
        public static unsafe RawExpressionException CreateFunctionException(char* p, IExpressionFunction f)
        {
            return new RawExpressionException(p, Localizer.Format("FunctionNotAllowedError",f.Name));
        }

        public static unsafe RawExpressionException CreateMissingParameterException(char* p, PluginFunctionInfo info, int nrParameters)
        {
            // When the minimum and maximum are equal, the message states an exact count; otherwise
            // the Optional variant is used. Both messages receive the function name, the minimum
            // and the number of parameters supplied.
            if(info.MinArguments == info.MaxArguments)
                return new RawExpressionException(p, Localizer.Format("ErrMissingParameters", info.Name, info.MinArguments, nrParameters)); 
            return new RawExpressionException(p, Localizer.Format("ErrMissingParametersOptional", info.Name, info.MinArguments, nrParameters)); 
        }
    }
}
