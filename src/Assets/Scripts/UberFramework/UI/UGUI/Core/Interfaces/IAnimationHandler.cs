/*
 * Show and hide animations as coroutine enumerators that callers can run or yield.
 */
using System.Collections;

public interface IAnimationHandler
{
    IEnumerator CoShowAnimation();
    IEnumerator CoHideAnimation();
}
