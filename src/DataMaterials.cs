/*
 * Defines the material table and how each material picks the texture to draw. DataMaterials.Datas
 * holds one instance of each of the seven material classes, and each constructor fills in its
 * texture names; the animated ones also set a frame time of 1/12 s. SetTextureIds turns those
 * names into ids through RenderingManager.GetTextureId, and it has to run before Update or
 * TextureToDraw read TexturesIds. Update then advances a looping timer, and TextureToDraw maps
 * that timer to one of the ids.
 */
using Microsoft.Xna.Framework;

namespace Ninja_Desktop
{
    public static class DataMaterials
    {
        /// <summary>
        /// The instances are created once, when the class is first used, and every reader of the
        /// array gets the same objects, so each material's Timer is shared by all code that indexes
        /// it.
        /// </summary>
        public static MaterialBase[] Datas = new MaterialBase[]
        {
            new Material0000(),
            new Material0001(),
            new Material0002(),
            new Material0003(),
            new Material0004(),
            new Material0005(),
            new Material0006(),
        };
    }
    


    public class Material0000 : MaterialBase
    {
        /// <summary>
        /// A single still texture: IsAnimated keeps its default of false, so TextureToDraw returns
        /// the first id and Update does nothing.
        /// </summary>
        public Material0000()
        {
            Textures = new string[]
            {
                "Default"
            };
        }
    }
    public class Material0001 : MaterialBase
    {
        public Material0001()
        {
            Textures = new string[]
            {
                "WaterFall 1 0",
                "WaterFall 2 0",
                "WaterFall 3 0",
                "WaterFall 4 0"
            };
            // Four frames at 1/12 s each make one loop last 4/12 = 1/3 s.
            IsAnimated      = true;
            FrameTime       = 1f / 12f;
        }
    }
    public class Material0002 : MaterialBase
    {
        public Material0002()
        {
            Textures = new string[]
            {
                "WaterFall 1 1",
                "WaterFall 2 1",
                "WaterFall 3 1",
                "WaterFall 4 1"
            };
            IsAnimated      = true;
            FrameTime       = 1f / 12f;
        }
    }
    public class Material0003 : MaterialBase
    {
        public Material0003()
        {
            Textures = new string[]
            {
                "WaterFall 1 2",
                "WaterFall 2 2",
                "WaterFall 3 2",
                "WaterFall 4 2"
            };
            IsAnimated      = true;
            FrameTime       = 1f / 12f;
        }
    }
    public class Material0004 : MaterialBase
    {
        public Material0004()
        {
            // Two frames, so one loop lasts 2/12 = 1/6 s.
            Textures = new string[]
            {
                "WaterGround 2 1",
                "WaterGround 2 2"
            };
            IsAnimated      = true;
            FrameTime       = 1f / 12f;
        }
    }
    public class Material0005 : MaterialBase
    {
        public Material0005()
        {
            Textures = new string[]
            {
                "WaterGround 1 1",
                "WaterGround 1 2",
            };
            IsAnimated      = true;
            FrameTime       = 1f / 12f;
        }
    }
    public class Material0006 : MaterialBase
    {
        public Material0006()
        {
            Textures = new string[]
            {
                "WaterGround 3 1",
                "WaterGround 3 2"
            };
            IsAnimated      = true;
            FrameTime       = 1f / 12f;
        }
    }

    

	public class MaterialBase
	{
        public string[]                 Textures { get; set; }
        /// <summary>
        /// Set only by SetTextureIds, with one id per entry of Textures, in the same order.
        /// </summary>
        public int[]                    TexturesIds { get; protected set; }
        public RenderingManager.ShaderMode Shader { get; protected set; } = RenderingManager.ShaderMode.None;

        protected bool					IsAnimated;
		protected float					FrameTime;
		/// <summary>
		/// Seconds into the current loop. Update keeps it in [0, frame count * FrameTime).
		/// </summary>
		protected float					Timer;
        
        public virtual void Update(float _timeDelta)
        {
            if (!IsAnimated) return;

			Timer += _timeDelta;
            // Example: four frames at 1/12 s wrap every 1/3 s, so a Timer of 0.35 becomes about
            // 0.0167 and the loop restarts at frame 0.
            Timer %= TexturesIds.Length * FrameTime;        //prevent floating point loss
		}
        public virtual int TextureToDraw()
        {
            if (!IsAnimated) return TexturesIds[0];

			// Timer / FrameTime counts the frames that have elapsed. For example, Timer 0.2 with
			// FrameTime 1/12 gives 2.4, which truncates to frame 2. The extra modulo keeps the
			// index below the frame count if rounding pushes the quotient up to it.
			return TexturesIds[(int)(Timer / FrameTime % TexturesIds.Length)];
		}
        public void SetTextureIds()
        {
            // Rebuilds the array on each call, so calling it again after Textures changes picks up
            // the new names.
            TexturesIds = new int[Textures.Length];
            for (int e = 0; e < TexturesIds.Length; e++)
            {
                TexturesIds[e] = RenderingManager.GetTextureId(Textures[e]);
            }
        }
    }
}
