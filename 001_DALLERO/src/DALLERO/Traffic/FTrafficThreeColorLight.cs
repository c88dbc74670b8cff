/*
 * Drives the lamp textures of a three-colour traffic light from its active stage. In the editor
 * outside play mode, Awake fills empty texture slots from Resources once, and the serialized
 * fields keep them. Every Awake also gives each red, yellow and green lamp its own
 * self-illuminated material. TickGraph picks the texture set that matches the active stage's
 * colour and writes it onto each lamp of that stage, either as one plain texture or as a countdown
 * digit.
 */
using UnityEngine;

namespace DALLERO.Traffic {
	[AddComponentMenu("Traffic/TrafficLight/ThreeColorLight")]
	[ExecuteInEditMode]
	public class FTrafficThreeColorLight:FTrafficLight {
		/// <summary>
		/// 是否使用数字灯
		/// </summary>
		[SerializeField]
		bool isDigital = false;
		/// <summary>
		/// 绿灯材质
		/// </summary>
		[SerializeField]
		Texture2D greenTexture;
		/// <summary>
		/// 红灯材质
		/// </summary>
		[SerializeField]
		Texture2D redTexture;
		/// <summary>
		/// 黄灯材质
		/// </summary>
		[SerializeField]
		Texture2D yellowTexture;
		/// <summary>
		/// 数字绿灯材质
		/// </summary>
		[SerializeField]
		Texture2D[] GreenTextures = new Texture2D[0];
		/// <summary>
		/// 数字红灯材质
		/// </summary>
		[SerializeField]
		Texture2D[] RedTextures = new Texture2D[0];
		/// <summary>
		/// 数字黄灯材质
		/// </summary>
		[SerializeField]
		Texture2D[] YellowTextures = new Texture2D[0];
		void Awake() {
			if(Application.isEditor && !Application.isPlaying)
			{
				// The only trigger is an empty green array, so arrays that are already filled or
				// edited in the Inspector are left alone.
				if(GreenTextures.Length ==0)
				{					
					GreenTextures = new Texture2D[99];
					RedTextures = new Texture2D[99];
					YellowTextures = new Texture2D[3];
					
					for(int i=0;i<99;i++)
					{
						// Resource names run from 1 upward, so index i holds the texture named
						// i+1: 1 to 99 for green and red, 1 to 3 for yellow.
						GreenTextures[i] = Resources.Load("TrafficLight/DigitalGreen/" + (i+1)) as Texture2D;
						RedTextures[i] = Resources.Load("TrafficLight/DigitalRed/" + (i+1)) as Texture2D;
						
					}
					for(int i=0;i<3;i++)
					{
						YellowTextures[i] = Resources.Load("TrafficLight/DigitalYellow/" + (i+1)) as Texture2D;
					}
					greenTexture = Resources.Load("TrafficLight/Green/lvdeng") as Texture2D;
					redTexture = Resources.Load("TrafficLight/Red/hongdeng") as Texture2D;
					yellowTexture = Resources.Load("TrafficLight/Yellow/huangdeng") as Texture2D;
				}
			}
			foreach (var go in m_redLamps) {
				// Each lamp gets a new material instance, so the later sharedMaterial texture
				// writes change only that lamp and not a material shared with other objects.
				go.renderer.material = new Material(Shader.Find("Self-Illumin/Diffuse"));
			}
			foreach (var go in m_yellowLamps) {
				go.renderer.material = new Material(Shader.Find("Self-Illumin/Diffuse"));
			}
			foreach (var go in m_greenLamps) {
				go.renderer.material = new Material(Shader.Find("Self-Illumin/Diffuse"));
			}
		}
		
		public override void TickGraph ()
		{
			Texture2D[] tmpTextures=null;
			Texture2D texture=null;
			if(activeStage.state==TrafficState.Green)
			{
				tmpTextures =  GreenTextures;
				texture = greenTexture;
			}else if(activeStage.state==TrafficState.Red)
			{
				tmpTextures =  RedTextures;
				texture = redTexture;
			}else
			{
				tmpTextures =  YellowTextures;
				texture = yellowTexture;
			}
			try {
				foreach(var go in activeStage.lamps)
				{
					if(isDigital)
						go.renderer.sharedMaterial.mainTexture = tmpTextures[activeStage.currentTime-1];
					else
						go.renderer.sharedMaterial.mainTexture = texture;
				}
			} catch(System.Exception ex) {
				Debug.Log(ex);
			}
		}
	}
}
