using UnityEngine;

namespace Tips
{
	//Base of the help and encyclopedia contents: localized texts filled on Awake
	public class TipContentBase : MonoBehaviourAG
	{
		//Localization
		protected DYLLocalization localization
		{
			get
			{
				return (DYLLocalization)Localization.GetInstance();
			}
		}

		//Awake
		protected virtual void Awake()
		{

		}
	}
}
