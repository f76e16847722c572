/*
 * Keeps a fixed-size array of materials, filled first from the array given to Init and then grown
 * one slot at a time as unknown texture names are looked up. Callers hold the returned integer id
 * and pass it to the getters. These forward the material's current texture to RenderingManager for
 * bounds, origin, rotation and sheet texture. Update advances each material in order and stops at
 * the first empty slot.
 */
using System.Linq;

namespace Ninja_Desktop
{
    // Handles Materials
    public static class MaterialManager
    {
        private static MaterialBase[] Materials;
        private static int[] MaterialsIDs;
        private static int MatSlot;

        // Init.
        public static void Init(int _matNumber, ref MaterialBase[] _materials)
        {
            // Capacity is fixed at _matNumber, and Init throws IndexOutOfRangeException if more
            // materials than that are passed.
            Materials = new MaterialBase[_matNumber];
            for (int i = 0; i < _materials.Length; i++)
            {
                Materials[i] = _materials[i];
                Materials[i].SetTextureIds();
            }
            MatSlot = _materials.Length;
            MaterialsIDs = new int[Materials.Length];
            for (int i = 0; i < MaterialsIDs.Length; i++)
                MaterialsIDs[i] = i;
        }

        // Get Id
        public static int GetMaterialId(string _materialTexture)
        {
            int i;
            for (i = 0; i < Materials.Length; i++)
            {
                // Slots from MatSlot onward are null, so the search stops at the first null.
                if (Materials[i] == null) break;
                for (int j = 0; j < Materials[i].Textures.Length; j++)
                {
                    if (Materials[i].Textures[j].Equals(_materialTexture))
                        return i;
                }
            }

            // An unknown name gets a new single-texture material in the next free slot. Once all
            // _matNumber slots are used, this assignment throws IndexOutOfRangeException. Example:
            // with 3 preset materials, the first new name gets id 3 and MatSlot becomes 4.
            MaterialBase _mat = new MaterialBase { Textures = new string[] { _materialTexture } };
            Materials[MatSlot] = _mat;
            Materials[MatSlot].SetTextureIds();
            MatSlot++;
            return MatSlot - 1;
        }

        // Get Bounds
        public static Microsoft.Xna.Framework.Rectangle GetMaterialBounds(int _materialId)
        {
            return RenderingManager.GetTextureBounds(Materials[_materialId].TextureToDraw());
        }
        // Get Origin
        public static Microsoft.Xna.Framework.Vector2 GetMaterialOrigin(int _materialId)
        {
            return RenderingManager.GetTextureOrigin(Materials[_materialId].TextureToDraw());
        }
        // Get Rotated
        public static bool GetMaterialTextureRotated(int _materialId)
        {
            return RenderingManager.GetTextureRotated(Materials[_materialId].TextureToDraw());
        }
        // Get Tilesheet
        public static Microsoft.Xna.Framework.Graphics.Texture2D GetMaterialGameSheetTexture(int _materialId)
        {
            return RenderingManager.GetGameSheetTexture(Materials[_materialId].TextureToDraw());
        }
        // Get Shader
        public static RenderingManager.ShaderMode GetMaterialShader(int _materialId)
        {
            return Materials[_materialId].Shader;
        }

        // Update
        public static void Update(float _deltaTime)
        {
            for (int i = 0; i < Materials.Length; i++)
            {
                if (Materials[i] == null) break;
                Materials[i].Update(_deltaTime);
            }
        }
    }
}
