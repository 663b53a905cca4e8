// Stand-in for the Unity engine (UnityEngine): a component that can be enabled and disabled.
using System;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				m_Enabled = value;
				Engine.Refresh(this);
			}
		}
	}
}
