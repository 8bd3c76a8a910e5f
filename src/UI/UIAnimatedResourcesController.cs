//Plays the animation of gained resources (clip "AR_<in-app id>") with the amount gained.
public class UIAnimatedResourcesController : MonoSingleton<UIAnimatedResourcesController>
{
	//Parts
	public tk2dSpriteAnimator animator;
	public tk2dTextMesh countText;

	//Play
	public void Play(string _id, int _count)
	{
		countText.text = "+" + _count;
		countText.Commit();
		animator.Play(_id);
	}
}
