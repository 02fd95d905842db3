// An expression template that generated a signal group: the groups panel lists it by LinkToString.
public interface IExpressionTemplate
{
    string LinkToString { get; }
}
