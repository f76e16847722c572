/*
 * Draws one parallax background layer built from level data. The constructor resolves each
 * segment's material id once; Draw then walks the segments, skips those horizontally off screen,
 * cuts either the whole material or one tile from it, and submits it through RenderingManager with
 * the layer's blend mode, turning materials stored sideways in the sheet.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ninja_Desktop.Helpers;

namespace Ninja_Desktop
{
    class Layer
    {
        DataLevelBase.LayerInfos LayerInfos;
        int[] LayerTextureIds;
        public Layer(DataLevelBase.LayerInfos _layerInfos)
        {
            LayerInfos = _layerInfos;
            // Ids run parallel to Segments; segments without a material keep id 0, and Draw skips
            // them by the same null check.
            LayerTextureIds = new int[_layerInfos.Segments.Length];
            for (int i = 0; i < LayerTextureIds.Length; i++)
            {
                if (LayerInfos.Segments[i].SegmentTexture.TextureMaterial != null)
                {
                    LayerTextureIds[i] = MaterialManager.GetMaterialId(LayerInfos.Segments[i].SegmentTexture.TextureMaterial);
                }
            }
        }
        public void Draw()
        {
            for (int i = 0; i < LayerInfos.Segments.Length; i++)
            {
                if (LayerInfos.Segments[i].SegmentTexture.TextureMaterial != null)
                {
                    Rectangle drawRect = MaterialManager.GetMaterialBounds(LayerTextureIds[i]);
                    bool rotated = MaterialManager.GetMaterialTextureRotated(LayerTextureIds[i]);
                    // Visible width used for culling: the full material (its height when stored
                    // rotated) or a single tile.
                    int shifting = (LayerInfos.Segments[i].SegmentTexture.IsFullTexture) ?
                        (rotated) ? drawRect.Height : drawRect.Width : Tile.Width;

                    // Scaling the camera offset by ScrollSpeed gives the parallax, e.g. 0.5 moves
                    // the layer at half the camera's speed.
                    float camX = Camera.Position.X * LayerInfos.ScrollSpeed;
                    float camY = Camera.Position.Y * LayerInfos.ScrollSpeed;
                    // Horizontal culling only: with camera X 400 and ScrollSpeed 0.5, camX is 200,
                    // so a tile segment at X 150 has its right edge at 150 - 200 + tile width,
                    // below zero for tiles narrower than 50, and is skipped.
                    if (LayerInfos.Segments[i].Position.X - camX + shifting >= 0 && LayerInfos.Segments[i].Position.X - camX <= RenderingManager.ScreenSizeVirtual.X)
                    {
                        float orient = 0f;
                        Vector2 refPoint = MaterialManager.GetMaterialOrigin(LayerTextureIds[i]);
                        Vector2 drawPos = new Vector2(LayerInfos.Segments[i].Position.X - camX, LayerInfos.Segments[i].Position.Y - camY);
                        // A partial segment cuts one tile at PositionInTexture's column and row
                        // from the material rectangle, shifted by the material origin; rotated
                        // materials swap axes and count the column from the right.
                        if (!LayerInfos.Segments[i].SegmentTexture.IsFullTexture)
                        {
                            if (rotated)
                            {
                                drawRect = new Rectangle(
                                drawRect.X + drawRect.Width - (1 + LayerInfos.Segments[i].SegmentTexture.PositionInTexture.Y) * Tile.Width - (int)(Math.Round((refPoint.Y - 0.5f) * drawRect.Width * 2, MidpointRounding.AwayFromZero)),
                                drawRect.Y + LayerInfos.Segments[i].SegmentTexture.PositionInTexture.X * Tile.Height - (int)(Math.Round((refPoint.X - 0.5f) * drawRect.Width * 2, MidpointRounding.AwayFromZero)),
                                Tile.Width, Tile.Height);
                            }
                            else
                            {
                                drawRect = new Rectangle(
                                drawRect.X + LayerInfos.Segments[i].SegmentTexture.PositionInTexture.X * Tile.Width - (int)(Math.Round((refPoint.X - 0.5f) * drawRect.Width * 2, MidpointRounding.AwayFromZero)),
                                drawRect.Y + LayerInfos.Segments[i].SegmentTexture.PositionInTexture.Y * Tile.Height - (int)(Math.Round((refPoint.Y - 0.5f) * drawRect.Width * 2, MidpointRounding.AwayFromZero)),
                                Tile.Width, Tile.Height);
                            }
                        }
                        // Rotated materials are drawn at -90 degrees with the origin recomputed
                        // for the sideways rectangle; otherwise the origin is (reference - 0.5)
                        // times the size, so a reference of 0.5 gives an origin of 0.
                        if (rotated)
                        {
                            orient = MathHelper.ToRadians(-90);
                            refPoint = new Vector2(drawRect.Width, (float)(Math.Round((refPoint.X - 0.5f) * drawRect.Height, MidpointRounding.AwayFromZero)));
                        }
                        else { refPoint = new Vector2((float)(Math.Round((refPoint.X - 0.5f) * drawRect.Width, MidpointRounding.AwayFromZero)), (float)(Math.Round((refPoint.Y - 0.5f) * drawRect.Height, MidpointRounding.AwayFromZero))); }
                        // drawPos is cut to whole pixels before drawing.
                        RenderingManager.SpriteBatchDraw((RenderingManager.BlendMode)(LayerInfos.BlendMode),
                            MaterialManager.GetMaterialShader(LayerTextureIds[i]),
                            MaterialManager.GetMaterialGameSheetTexture(LayerTextureIds[i]),
                            drawPos.ToPoint().ToVector2(),
                            drawRect,
                            RenderingManager.ColorHud0,
                            orient,
                            refPoint,
                            Vector2.One,
                            SpriteEffects.None,
                            1f);
                    }
                }
            }
        }
    }
}
