namespace Encore.Utilities
{
    /// <summary>
    /// A factory interface with no initializing parameters.
    /// </summary>
    public interface IFactory<TResult>
    {
        TResult Create();
    }

    public interface IFactory<TResult, T1>
    {
        TResult Create(T1 arg1);
    }

    public interface IFactory<TResult, T1, T2>
    {
        TResult Create(T1 arg1, T2 arg2);
    }

    public interface IFactory<TResult, T1, T2, T3>
    {
        TResult Create(T1 arg1, T2 arg2, T3 arg3);
    }

    public interface IFactory<TResult, T1, T2, T3, T4>
    {
        TResult Create(T1 arg1, T2 arg2, T3 arg3, T4 arg4);
    }

    public interface IFactory<TResult, T1, T2, T3, T4, T5>
    {
        TResult Create(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5);
    }

    public interface IFactory<TResult, T1, T2, T3, T4, T5, T6>
    {
        TResult Create(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6);
    }

    public interface IFactory<TResult, T1, T2, T3, T4, T5, T6, T7>
    {
        TResult Create(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6, T7 arg7);
    }

    public interface IFactory<TResult, T1, T2, T3, T4, T5, T6, T7, T8>
    {
        TResult Create(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6, T7 arg7, T8 arg8);
    }

    public interface IFactory<TResult, T1, T2, T3, T4, T5, T6, T7, T8, T9>
    {
        TResult Create(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6, T7 arg7, T8 arg8, T9 arg9);
    }

    /// <summary>
    /// T is covariant, so a source of a derived type can be used where a source of its base type is
    /// expected.
    /// </summary>
    public interface ISource<out T>
    {
        T Load();
    }

    /// <summary>Tags result as imaginary, single root or double root</summary>
    public enum CubicResultType
    {
        /// <summary>Standard 3rd order polynomial with real polynomial coefficients</summary>
        StandardThirdOrder,

        /// <summary>3rd order polynomial that returns Re part in first element and Im part in second</summary>
        ThirdOrderImaginaryRoots,

        /// <summary>Standard 2nd order polynomial with real polynomial coefficients</summary>
        StandardSecondOrder,

        /// <summary>x^2 is never negative, but some disciplines use x^2-a^2, so it may be negative</summary>
        SecondOrderNegativeSecondDerivative
    }
}
