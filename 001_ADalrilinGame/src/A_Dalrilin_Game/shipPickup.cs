/*
 * Floating pickups (treasure chests, potions and barrels) bob and spin on random open tiles and
 * reward the player on contact. Models, textures, particle systems and the view and projection
 * matrices are static and shared by every instance, so staticInit must run before any instance
 * draws, and StaticUpdate supplies the view used by Draw. Each instance owns its pick array;
 * Update moves each pick, tests it against the player ship, grants the reward through Inventory,
 * Alchemy or PlayerShip and then calls RemoveItem.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

using PhantasmLib;

namespace A_Dalrilin_Game
{
    class shipPickUp
    {
        /// <summary>
        /// Pickup kinds; AddItem picks each with roughly equal chance and Update maps each to its
        /// reward.
        /// </summary>
        enum TYPE { TREASURE, MAGIC, BARREL };
          static Model treasureChest;
        static Texture2D treasureChest_d;            //diffuse texture
        static ParticleSystem treasureParticle;

        static ParticleSystem CollisionParticle;

        static Model magicPotion;
        static Texture2D magicPotion_d;            //diffuse texture

        static Model barrel;
        static Texture2D barrel_d;

        static Matrix PROJECTION;        
        static Matrix VIEW;

        /// <summary>
        /// One pickup's state; as a struct it is copied by value, so the copies in AddItem and
        /// RemoveItem move values rather than shared references.
        /// </summary>
        struct pick
        {
            public TYPE type;
            public Vector3 Position;
            public float RotY;
            public bool UpDownDirection;
            public int Tile;
            public pick(pick CopyFrom)
            {
                type = CopyFrom.type;
                Position = CopyFrom.Position;
                RotY = CopyFrom.RotY;
                UpDownDirection = CopyFrom.UpDownDirection;
                Tile = CopyFrom.Tile;
            }
            //used when a new box is created
            public pick(TYPE typ, Vector3 Pos, int TileID)
            {
                type = typ;
                Position = Pos;
                RotY = 0;
                // A new pick starts by moving downward.
                UpDownDirection = true;
                Tile = TileID;
            }
        }
        /// <summary>
        /// Grown one slot at a time by AddItem; NumberItems, not items.Length, bounds the loops in
        /// Update, Draw and DrawParticles.
        /// </summary>
        pick[] items;
        int NumberItems;

        static public void staticInit(ContentManager CONTENT, ref Matrix projection)
        {
            // load treasure chest model         
            treasureChest = CONTENT.Load<Model>(".\\Pickups\\Models\\slm_tresurechest");
           // load chest texture            
            treasureChest_d = CONTENT.Load<Texture2D>(".\\Pickups\\Textures\\slm_tresurechest_d");

            //load particle for chest
            int ID=Asset_Handler.getParticleIndexFromName("sparkle");
            // A single sparkle system serves every chest; Update feeds it each item's position in
            // turn.
            treasureParticle = new ParticleSystem(ID);

            // load Potion model
            magicPotion = CONTENT.Load<Model>(".\\Pickups\\Models\\slm_magicpotion");
            // load Potion diffuse texture
            magicPotion_d = CONTENT.Load<Texture2D>(".\\Pickups\\Textures\\slm_magicpotion_d");


            //Load barrel Model
            barrel = CONTENT.Load<Model>(".\\Pickups\\Models\\slm_barrelpickup");
            // load barrel diffuse texture
            barrel_d = CONTENT.Load<Texture2D>(".\\Pickups\\Textures\\slm_barrelpickup_d");

            //load particle for ship collision
            ID = Asset_Handler.getParticleIndexFromName("pickup_ship");
            // Burst played at the spot of the last collected pickup.
            CollisionParticle = new ParticleSystem(ID);
            //projection matrix for 3d items
            PROJECTION = projection;
        }

        /// <summary>
        /// used to resize widescreen game
        /// </summary>
        /// <param name="projection"></param>
        static public void setProjection(ref Matrix projection)
        {
            PROJECTION = projection;
        }
        /// <summary>
        /// Index of the last collected pickup, or -1 when no collision burst is playing.
        /// </summary>
        int LastRemoveIndex = -1;
        Vector3 LastRemovePosition;

        /// <summary>
        /// Each instance starts with five random pickups.
        /// </summary>
        public shipPickUp()
        {
            //add items
            for (int i = 0; i < 5; i++)
            {
                AddItem();
            }

            LastRemoveIndex = -1;
        }

        public static void StaticUpdate(Matrix View)
        {
            VIEW = View;
        }

        public void Update(int shipTile, float elapsedTime)
        {
            //check for collision with player
            BoundingBox ship = PlayerShip.getBoundingBox();

            for (int i = 0; i < NumberItems; i++)
            {
                //give a bob and rotation effect
                
                items[i].RotY += MathHelper.ToRadians(1);

                // Y reverses direction once it leaves the range from -1 to 2; at 0.05 per frame an
                // item falls from 2 to below -1 in about 61 frames, then climbs back.
                if (items[i].Position.Y < -1 || items[i].Position.Y > 2.0f)
                {
                    items[i].UpDownDirection = !items[i].UpDownDirection;
                }

                // true moves the item down, false moves it up.
                if (items[i].UpDownDirection)
                {
                    items[i].Position.Y -= 0.05f;
                }
                else
                {
                    items[i].Position.Y += 0.05f;
                }

                Matrix world = Matrix.CreateRotationY(items[i].RotY) * Matrix.CreateTranslation(items[i].Position);

                //update treasure chest particle
                treasureParticle.Update(elapsedTime, items[i].Position);
                
                // A hit is tested between the ship's bounding box and the tile the item sits on.
                if (Grid.TileModelCollision(ref ship, items[i].Tile))
                {
                    // Saving the position before RemoveItem lets the collision burst play where
                    // the item was.
                    LastRemoveIndex = i;
                    LastRemovePosition = items[i].Position;

                    //register pickup for achievement
                    TrophiesScreen.incrementPickUpCollected();

                    //re-stock resources
                    TRADE_ITEM tr;
                    int amt;
                    string Message;
                    MAGIC biomagic;
                    int goldAmt;
                    switch (items[i].type)
                    {
                        case TYPE.BARREL:
                            // Trade items come from getTradeItem, 11 to 15, and are added at a
                            // price of 0.
                            tr = Inventory.getItemFromint(getTradeItem());
                            // GetRandomInt excludes its upper bound, so barrels and potions give 3
                            // or 4 units.
                            amt = GetRandomInt(3, 5);
                            Inventory.BuyItem(tr, amt, 0);
                            Sound_Handler.Play("Event_barrel_pickup", SoundEmitterType.DEFAULT, 0, Camera.Position);
                            Quests.incrementBarrelsCollected();

                            // For example, four units show as "+4 " followed by the trade item's
                            // enum name.
                            Message = "+" + amt + " " + tr.ToString();

                            PlayerShip.setMessage(Message, 1);
                            break;

                        case TYPE.MAGIC:
                            biomagic = Alchemy.getMagicFromInt(getMagicItem());
                            amt = GetRandomInt(3, 5);
                            Alchemy.BuyItem(biomagic, amt);

                            Sound_Handler.Play("Event_potion_pickup", SoundEmitterType.DEFAULT, 0, Camera.Position);

                            Message = "+" + amt + " " + Alchemy.getMagicName(biomagic);
                            PlayerShip.setMessage(Message, 1);
                            break;

                        case TYPE.TREASURE:
                            // Gold ranges from 50 to 999 because the upper bound is excluded.
                            goldAmt = GetRandomInt(50, 1000);
                            PlayerShip.GoldCoins += goldAmt;
                            Message = "+"  + goldAmt.ToString() + "Gold";
                            PlayerShip.setMessage(Message,1);
                            //play sound effect
                            Sound_Handler.Play("Event_chest_pickup", SoundEmitterType.DEFAULT, 0,Camera.Position);

                            break;
                    }

                    // The item is removed in the same frame it is collected.
                    RemoveItem(i);
                }
            }

            //reset particle effect
            if (LastRemoveIndex != -1 && CollisionParticle.Update(elapsedTime, LastRemovePosition))
            {
                // Once the burst's Update returns true, the index is cleared and DrawParticles
                // stops drawing the burst.
                LastRemoveIndex = -1;
            }
        }
        /// <summary>
        /// Shared by all instances and used only through GetRandomInt.
        /// </summary>
        static Random rand1 = new Random();
        //get valid trade item
        public int getTradeItem()
        {
            // Returns 11 to 15, which Inventory.getItemFromint turns into a trade item.
            return GetRandomInt(11, 16);
        }
        //get Valid biomagic item
        public int getMagicItem()
        {
            // Each unlocked zone widens the potion range and later checks override earlier ones,
            // so the highest unlocked zone decides: with zone 3 but not zone 4 unlocked, val is 12
            // and the result is 1 to 11.
            int val = 4;
            if (PlayerShip.Zone2Unlocked)
            {
                val = 8;
            }

            if (PlayerShip.Zone3Unlocked)
            {
                val = 12;
            }

            if (PlayerShip.Zone4Unlocked)
            {
                val = 16;
            }

             return GetRandomInt(1, val);         
        }
        //add new shipPickup
        public void AddItem()
        {
            //copy old variables
            pick[] temp = new pick[NumberItems];
            // Copies the existing picks out, rebuilds the array one slot larger, copies them back
            // and writes the new pick into the last slot.
            int i;
            for (i = 0; i < NumberItems; i++)
            {
                temp[i] = new pick(items[i]);
            }

            NumberItems++;

            //create new box list
            items = new pick[NumberItems];

            for (i = 0; i < NumberItems - 1; i++)
            {
                items[i] = new pick(temp[i]);
            }

            //load in new box

            //get a random box type
            int val = GetRandomInt(0, 3);
            // val is 0, 1 or 2: 0 gives a potion, 1 a chest and 2 keeps the barrel.
            TYPE randomType = TYPE.BARREL;
            if (val == 0)
            {
                randomType = TYPE.MAGIC;
            }
            else if (val == 1)
            {
                randomType = TYPE.TREASURE;
            }

            //get random clear tile
            int tile = Grid.getRandomNonCollidingTile();

            //get position of respective tile
            Vector3 position = Grid.getTilePosition(tile);

            // The new pick sits at the position Grid.getTilePosition gives for a random
            // non-colliding tile.
            items[NumberItems - 1] = new pick(randomType, position, tile);
        }

        /// <summary>
        /// removes shippickup at index
        /// </summary>
        /// <param name="Index"></param>
        private void RemoveItem(int Index)
        {
            // Copies every pick except the one at Index into temp, shifting later ones down by
            // one, then writes them back over the front of items; with five picks and Index 1,
            // picks 0, 2, 3 and 4 land in slots 0 to 3.
            int count = 0;
            pick[] temp = new pick[NumberItems - 1];

            //store every Item, except the one at value Index
            for (int i = 0; i < NumberItems; i++)
            {
                if (i != Index)
                {
                    temp[count] = new pick(items[i]);
                    count++;
                }
            }

            // The array keeps its length; lowering NumberItems makes the loops ignore its last
            // slot.
            NumberItems--;

            for (int i = 0; i < NumberItems; i++)
            {
                items[i] = new pick(temp[i]);
            }
        }

        /// <summary>
        /// get a random value from the shared generator, from min up to but not including max
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        static private int GetRandomInt(int min, int max)
        {           
            // Random.Next includes min and excludes max, so GetRandomInt(0, 3) yields 0, 1 or 2.
            return rand1.Next(min, max);
        }

        /// <summary>
        /// Each pick is drawn with a world matrix of its Y rotation followed by its translation,
        /// using the model and texture of its type.
        /// </summary>
        public void Draw()
        {

            //fill in all items
            for (int i = 0; i < NumberItems; i++)
            {
                Matrix world = Matrix.CreateRotationY(items[i].RotY) * Matrix.CreateTranslation(items[i].Position);
                if (items[i].type == TYPE.BARREL)
                {
                    foreach (ModelMesh mesh in barrel.Meshes)
                    {
                        foreach (BasicEffect effect in mesh.Effects)
                        {
                            //set diffuse texture
                            effect.EnableDefaultLighting();

                            effect.TextureEnabled = true;
                            effect.Texture = barrel_d;

                            // The emissive colour tints each type; chests use white.
                            effect.EmissiveColor = new Vector3(0.95688f, 0.64f, 0.32f); //oranglinsh

                            effect.World = world;
                            effect.View = VIEW; // view;
                            effect.Projection = PROJECTION; // projection
                        }

                        // Draw the mesh, using the effects set above.
                        mesh.Draw();
                    }
                }
                else if (items[i].type == TYPE.MAGIC)
                {
                    foreach (ModelMesh mesh in magicPotion.Meshes)
                    {
                        foreach (BasicEffect effect in mesh.Effects)
                        {
                            //set diffuse texture
                            effect.EnableDefaultLighting();

                            effect.TextureEnabled = true;
                            effect.Texture = magicPotion_d;

                            effect.EmissiveColor = new Vector3(0.142f, 1.000f, 0.957f);//turquoise
                            
                            effect.World = world;
                            effect.View = VIEW; // view;
                            effect.Projection = PROJECTION; // projection
                        }

                        // Draw the mesh, using the effects set above.
                        mesh.Draw();
                    }
                }
                else
                {
                    foreach (ModelMesh mesh in treasureChest.Meshes)
                    {
                        foreach (BasicEffect effect in mesh.Effects)
                        {
                            //set diffuse texture
                            effect.EnableDefaultLighting();

                            effect.TextureEnabled = true;
                            effect.Texture = treasureChest_d;

                            effect.EmissiveColor = new Vector3(1.0f, 1.0f, 1.0f);

                            effect.World = world;
                            effect.View = VIEW; // view;
                            effect.Projection = PROJECTION; // projection
                        }

                        // Draw the mesh, using the effects set above.
                        mesh.Draw();
                    }
                }
            }
        }
        //draw particles
        public void DrawParticles()
        {
            for (int i = 0; i < NumberItems; i++)
            {
                Matrix world = Matrix.CreateRotationY(items[i].RotY) * Matrix.CreateTranslation(items[i].Position);
                
                // The shared sparkle system is drawn once per item.
                treasureParticle.Draw();
            }

            if (LastRemoveIndex != -1)
            {
                Matrix world = Matrix.CreateRotationY(items[LastRemoveIndex].RotY) * Matrix.CreateTranslation(items[LastRemoveIndex].Position);
                CollisionParticle.Draw();
            }
        }
    }
}
