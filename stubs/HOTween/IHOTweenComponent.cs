// Stand-in for Holoville.HOTween.IHOTweenComponent (HOTween tween engine).
namespace Holoville.HOTween
{
	public interface IHOTweenComponent
	{
		bool destroyed { get; }
		void Kill();
		void Play();
		void Complete();
	}
}
