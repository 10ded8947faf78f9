/*
 * Moves a ship over the Grid's tiles, tilts its model by the current animation and flies its
 * cannon shots. staticUpdate must run once per frame before any instance update: it sets the
 * shared elapsed time and view, and the frame counter that lets stepMovement advance at most once
 * a frame. Movement follows a tile path from PathFinder after SetDestinationTile and
 * calculatePath, and occupy keeps the Grid's occupied mark on the tile under a living ship. An
 * attack animation queues one shot, which travels to a fixed target; each hit is reported once
 * through CollisionDetection, or for one frame through CheckProjectileCollided.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PhantasmLib
{
    // a ship on the Grid: sails its path, plays its animations, fires its projectiles and keeps its health
    public class Robot
    {
        /// <summary>
        /// Length of an attack animation: the kick in getWorldMatrix lasts this long, and hunt
        /// gives no new animation until it is over.
        /// </summary>
        const float AttackDuration = 1f;
        /// <summary>
        /// The most radians turnTowards turns per unit of elapsed time: 2.5 / 60, about 0.042 a
        /// frame at 1/60.
        /// </summary>
        const float TurnSpeed = 2.5f;
        /// <summary>
        /// Random-tile window, in tile indices either side of a centre tile, for blind wandering
        /// and reSpawn.
        /// </summary>
        const int NearbyTiles = 4;
        /// <summary>
        /// FireRange and StopRange are in Grid.Distance units; because StopRange is below
        /// FireRange, a ship that has stopped is always in range to fire.
        /// </summary>
        const float FireRange = 6;
        const float StopRange = 3;
        const float ReloadTime = 5f;
        const float RepathTime = 1f;
        /// <summary>
        /// The far-off point CheckProjectileCollided returns when no shot of the kind landed.
        /// </summary>
        static readonly Vector3 NoImpact = new Vector3(100000f, -100000f, 100000f);

        static GraphicsDevice device;
        static BasicEffect effect;
        static Texture2D healthBarTexture;
        static Texture2D healthBarEnemyTexture;
        static Texture2D dotTexture;
        static Matrix VIEW = Matrix.Identity;
        static Matrix PROJECTION = Matrix.Identity;
        static float elapsed = 1f / 60f;
        static int frame;
        static Random random = new Random();

        class Projectile
        {
            public int type;
            public Vector3 position;
            public Vector3 target;
            public bool consumed;
        }

        // the hit effect (particle effect "cannon_hit") where a projectile struck
        class Splash
        {
            public Vector3 position;
            public ParticleSystem effect;
        }

        public int externProjectileIndex;
        Robot_Handler.Definition definition;
        EnemyLookATType lookAtType;
        int tile;
        /// <summary>
        /// occupiedTile and occupiedGeneration record which tile this ship marked and for which
        /// Grid.generation, so a mark made on an older grid is not cleared on the new one.
        /// </summary>
        int occupiedTile = -1;
        int occupiedGeneration = -1;
        int destinationTile = -1;
        /// <summary>
        /// Tiles still to sail, next first; empty when idle.
        /// </summary>
        List<int> path = new List<int>();
        int lastMoveFrame = -1;
        Vector3 position;
        float rotY;
        float maxHealth;
        float currentHealth;
        /// <summary>
        /// Both bonuses add to a factor of 1: speed 6 with 0.5 and 0.2 moves 6 × 1.7 = 10.2 per
        /// unit of elapsed.
        /// </summary>
        float additionSpeed;
        float additionSpeedUpgrade;
        string aiStatus = "idle";
        string animation = "idle";
        /// <summary>
        /// Time since the current animation started; it also drives the sway and bob in
        /// getWorldMatrix.
        /// </summary>
        float animationTime;
        /// <summary>
        /// Set when an attack animation starts; the next stepAnimationAndProjectiles launches
        /// exactly one shot from it.
        /// </summary>
        bool shotPending;
        List<Projectile> projectiles = new List<Projectile>();
        /// <summary>
        /// Shots that ended in the last step; cleared at the start of each
        /// stepAnimationAndProjectiles, so each is visible for one frame.
        /// </summary>
        List<Projectile> impacts = new List<Projectile>();
        List<Splash> splashes = new List<Splash>();
        /// <summary>
        /// Each ship starts with a random part of its reload, in [0, 5), so ships spawned together
        /// do not all fire at once.
        /// </summary>
        float reload = (float)random.NextDouble() * ReloadTime;
        /// <summary>
        /// Blocks a new path search until RepathTime has passed since the last one.
        /// </summary>
        float repathTimer;
        // set by EnemyManager: chase and fire, its status effects, its tint and how far it has sunk
        internal bool hunting;
        internal bool frozen;
        internal bool blind;
        internal Vector3 tint = Vector3.One;
        /// <summary>
        /// 0 while afloat; larger values roll the model and lower it by 4 units per unit.
        /// </summary>
        internal float sink;
        HEALTHBAR_TEXTURETYPE healthBarType = HEALTHBAR_TEXTURETYPE.PLAYER;

        public static void staticInit(GraphicsDevice graphicsDevice, ContentManager content, ref Matrix projection, bool debug)
        {
            device = graphicsDevice;
            effect = new BasicEffect(device);
            PROJECTION = projection;
            healthBarTexture = content.Load<Texture2D>("HUD/healthbar");
            healthBarEnemyTexture = content.Load<Texture2D>("HUD/healthbar_enemy");
            dotTexture = content.Load<Texture2D>("HUD/dot");
        }

        public static void staticUpdate(float elapsedSeconds, Matrix view)
        {
            elapsed = elapsedSeconds;
            VIEW = view;
            frame++;
        }

        public static void setProjection(ref Matrix projection)
        {
            PROJECTION = projection;
        }

        public Robot(int definitionIndex, int startTile, object parent, EnemyLookATType lookAtType, int worldID, int playerTile)
        {
            definition = Robot_Handler.getDefinition(definitionIndex);
            this.lookAtType = lookAtType;
            maxHealth = currentHealth = definition.maxHealth;
            externProjectileIndex = Asset_Handler.getProjectileArrayIndex(definition.projectile);
            // setTile comes first because the heading below is measured from the position it sets.
            setTile(startTile);
            if (playerTile != startTile)
            {
                // A new ship faces the player's tile; on the same tile it keeps rotY 0.
                rotY = heading(Grid.getTilePosition(playerTile) - position, rotY);
            }
        }

        public int getTile() { return tile; }

        public void setTile(int newTile)
        {
            tile = newTile;
            position = Grid.getTilePosition(newTile);
            // Moving by setTile is a teleport: the old path and destination are dropped.
            path.Clear();
            destinationTile = -1;
            // Only a living ship marks its tile; a sunk one releases its old mark.
            occupy(currentHealth > 0 ? newTile : -1);
        }

        /// <summary>Takes the robot off the Grid's occupied tiles (getBlockIDs), e.g. when its manager drops it.</summary>
        internal void leaveGrid()
        {
            occupy(-1);
        }

        void occupy(int newTile)
        {
            if (occupiedGeneration == Grid.generation)
            {
                Grid.setOccupied(occupiedTile, -1);
            }
            occupiedTile = newTile;
            occupiedGeneration = Grid.generation;
            Grid.setOccupied(newTile, 1);
        }

        public Vector3 getPosition() { return position; }
        public Vector3 getForward() { return Vector3.Transform(Vector3.Forward, Matrix.CreateRotationY(rotY)); }
        public float getRootRotY() { return rotY; }

        public Matrix getWorldMatrix()
        {
            // Angles are in radians; the rotations apply roll, then pitch, then heading, so sway
            // and kick stay relative to the hull.
            float t = animationTime;
            float roll = 0.03f * (float)Math.Sin(t * 1.5f);
            float pitch = 0;
            if (animation == "move")
            {
                pitch = 0.04f * (float)Math.Sin(t * 3f);
            }
            else if (animation.StartsWith("attack"))
            {
                // Rises and falls over one AttackDuration: at t = 0.5 it peaks at 0.12 rad, and at
                // t ≥ 1 it is back to 0.
                float kick = 0.12f * (float)Math.Sin(Math.Min(t / AttackDuration, 1f) * MathHelper.Pi);
                if (animation.StartsWith("attackl"))
                {
                    roll += kick;
                }
                else if (animation.StartsWith("attackr"))
                {
                    roll -= kick;
                }
                pitch += animation.StartsWith("attackf") ? kick : 0;
            }
            // Bob is ±0.4 units; sinking adds 0.4 rad of roll and 4 units of depth per unit of
            // sink.
            float bob = 0.4f * (float)Math.Sin(t * 2f);
            roll += 0.4f * sink;
            return Matrix.CreateRotationZ(roll) * Matrix.CreateRotationX(pitch) * Matrix.CreateRotationY(rotY) * Matrix.CreateTranslation(position + new Vector3(0, bob - 4 * sink, 0));
        }

        public BoundingBox getGlobalBoundingBox()
        {
            float radius = 8f;
            if (definition.model != null)
            {
                radius = 0;
                foreach (ModelMesh mesh in definition.model.Meshes)
                {
                    // The radius reaches the farthest mesh surface from the origin: a sphere
                    // centred 3 away with radius 5 gives 8, and without a model 8 is used. The box
                    // is a cube around position and does not turn with the ship.
                    radius = Math.Max(radius, mesh.BoundingSphere.Center.Length() + mesh.BoundingSphere.Radius);
                }
            }
            return new BoundingBox(position - new Vector3(radius), position + new Vector3(radius));
        }

        // Health: getHealth is the maximum; setHealth adds to it
        public float getHealth() { return maxHealth; }

        public void setHealth(float amount)
        {
            // Changes the maximum and pulls current health down to it: with max 100 and current
            // 90, setHealth(-20) leaves both at 80.
            maxHealth += amount;
            currentHealth = Math.Min(currentHealth, maxHealth);
        }

        public float getCurrentHealth() { return currentHealth; }

        public void setCurrentHealth(float value)
        {
            // Clamped to 0..maxHealth; reaching 0 releases the ship's tile mark.
            currentHealth = MathHelper.Clamp(value, 0, maxHealth);
            if (currentHealth <= 0)
            {
                occupy(-1);
            }
        }

        public void setHealth_increment(float amount)
        {
            setCurrentHealth(currentHealth + amount);
        }

        /// <summary>Player-side update: animation, movement and projectiles; true while a finished attack animation is current.</summary>
        public bool player_Update(bool update, Vector3 target)
        {
            if (!update)
            {
                return false;
            }
            stepMovement();
            stepAnimationAndProjectiles(target);
            // Stays true from the end of an attack until another animation starts or
            // restartAnimation runs.
            return animation.StartsWith("attack") && animationTime >= AttackDuration;
        }

        /// <summary>Enemy-style update: a hunting robot chases the target's tile and fires at the target in range (blind: wanders
        /// and holds fire; frozen: stays put); any robot steps its animation, path and projectiles.</summary>
        public void Update(bool update, Vector3 target, int playerTile)
        {
            if (!update)
            {
                return;
            }
            // Frozen skips both hunting and movement, but animation and shots still advance.
            if (hunting && !frozen)
            {
                // A negative playerTile means the target's tile is worked out from its position.
                hunt(target, playerTile >= 0 ? playerTile : Grid.TilePointCollision(target));
            }
            if (!frozen)
            {
                stepMovement();
            }
            stepAnimationAndProjectiles(target);
        }

        void hunt(Vector3 target, int targetTile)
        {
            reload -= elapsed;
            repathTimer -= elapsed;
            bool attacking = animation.StartsWith("attack") && animationTime < AttackDuration;
            if (blind)
            {
                // Blind: a new random nearby destination is set only after the old path ended and
                // RepathTime has passed; the ship never fires.
                if (destinationTile == -1 && repathTimer <= 0)
                {
                    repathTimer = RepathTime;
                    SetDestinationTile(Grid.getRandomNonCollidingTile(tile - NearbyTiles, tile + NearbyTiles));
                    calculatePath();
                }
                if (!attacking)
                {
                    setAIStatus(path.Count > 0 ? "move" : "idle");
                }
                return;
            }
            float distance = Grid.Distance(tile, targetTile);
            if (distance > StopRange)
            {
                // Repaths at most once per RepathTime, and only if there is no destination or the
                // old one lies more than 2 from the target's tile, so small target moves do not
                // restart the search.
                if (repathTimer <= 0 && (destinationTile == -1 || Grid.Distance(destinationTile, targetTile) > 2))
                {
                    repathTimer = RepathTime;
                    SetDestinationTile(targetTile);
                    calculatePath();
                }
            }
            else
            {
                path.Clear();
                destinationTile = -1;
            }
            if (attacking)
            {
                return;
            }
            string side = distance <= FireRange ? attackSide(target) : null;
            if (side != null && reload <= 0)
            {
                reload = ReloadTime;
                // startAnimation ignores the current name, so a repeat volley on the same side
                // needs a restart to queue its shot.
                if (animation == "attack" + side)
                {
                    restartAnimation();
                }
                setAIStatus("attack" + side);
                return;
            }
            // side is null here only when the target is behind, because StopRange lies inside
            // FireRange; the ship then turns towards it.
            if (side == null && distance <= StopRange)
            {
                turnTowards(target - position);
            }
            setAIStatus(path.Count > 0 ? "move" : "idle");
        }

        /// <summary>"f", "l" or "r" as PlayerShip.calculateOrientation sorts the target (front within 30 degrees); null behind.</summary>
        string attackSide(Vector3 target)
        {
            Vector3 forward = getForward();
            Vector2 ahead = Vector2.Normalize(new Vector2(forward.X, forward.Z));
            Vector2 toTarget = new Vector2(target.X - position.X, target.Z - position.Z);
            if (toTarget.LengthSquared() < 0.0001f)
            {
                return "f";
            }
            toTarget.Normalize();
            // Angle between heading and target in degrees: up to 30 is front, 170 or more is
            // behind, and anything between is a side.
            float angle = MathHelper.ToDegrees((float)Math.Acos(MathHelper.Clamp(Vector2.Dot(ahead, toTarget), -1, 1)));
            if (angle <= 30)
            {
                return "f";
            }
            if (angle >= 170)
            {
                return null;
            }
            // The 2D cross product gives the side: facing -Z (ahead 0,-1) with the target at -X
            // gives (-1)(-1) - 0·0 = 1 > 0, so "l".
            return ahead.Y * toTarget.X - toTarget.Y * ahead.X > 0 ? "l" : "r";
        }

        void stepAnimationAndProjectiles(Vector3 target)
        {
            animationTime += elapsed;
            // Last frame's impacts are dropped first, so CollisionDetection and
            // CheckProjectileCollided see only this step's.
            impacts.Clear();
            for (int i = splashes.Count - 1; i >= 0; i--)
            {
                if (splashes[i].effect.Update(elapsed, splashes[i].position))
                {
                    splashes.RemoveAt(i);
                }
            }
            if (shotPending)
            {
                shotPending = false;
                Projectile shot = new Projectile();
                shot.type = externProjectileIndex;
                // Shots start 4 units above the ship and fly at the target given on the launch
                // frame; they do not follow it.
                shot.position = position + new Vector3(0, 4, 0);
                shot.target = target;
                projectiles.Add(shot);
            }
            // Runs backwards so RemoveAt does not skip the next shot.
            for (int i = projectiles.Count - 1; i >= 0; i--)
            {
                Projectile shot = projectiles[i];
                Vector3 toTarget = shot.target - shot.position;
                float step = Projectiles.getSpeed(shot.type) * elapsed;
                // A shot within one step lands exactly on its target and becomes an impact even if
                // nothing was there.
                if (toTarget.Length() <= step)
                {
                    shot.position = shot.target;
                    projectiles.RemoveAt(i);
                    impact(shot);
                }
                else
                {
                    shot.position += Vector3.Normalize(toTarget) * step;
                }
            }
        }

        /// <summary>Sails one frame's step along the path (once a frame); true when there is nothing left to sail.</summary>
        public bool moveAI(bool update)
        {
            if (update)
            {
                stepMovement();
            }
            // True when no destination is left: the path is finished, the search failed, or none
            // was set.
            return destinationTile == -1;
        }

        public bool moveAI()
        {
            return moveAI(true);
        }

        void stepMovement()
        {
            // At most one step per staticUpdate frame, however many update methods call this.
            if (lastMoveFrame == frame || path.Count == 0)
            {
                return;
            }
            lastMoveFrame = frame;
            Vector3 next = Grid.getTilePosition(path[0]);
            Vector3 toNext = next - position;
            // Height is ignored so that tile heights do not stop arrival or tilt the heading.
            toNext.Y = 0;
            float step = definition.speed * (1 + additionSpeed + additionSpeedUpgrade) * elapsed;
            turnTowards(toNext);
            if (toNext.Length() <= step)
            {
                position = next;
                path.RemoveAt(0);
                if (path.Count == 0)
                {
                    destinationTile = -1;
                }
            }
            else
            {
                position += Vector3.Normalize(toNext) * step;
            }
            // The tile follows the actual position; off the grid (-1), the old tile and mark are
            // kept.
            int onTile = Grid.TilePointCollision(position);
            if (onTile != -1 && onTile != tile)
            {
                tile = onTile;
                occupy(currentHealth > 0 ? onTile : -1);
            }
        }

        public void SetDestinationTile(int destination)
        {
            // Only stores the tile; calculatePath must follow before the ship moves.
            destinationTile = destination;
        }

        public void calculatePath()
        {
            // Searches from the current tile; a null result leaves an empty path and clears the
            // destination, so moveAI reports done.
            path = PathFinder.FindPath(tile, destinationTile);
            if (path == null)
            {
                path = new List<int>();
                destinationTile = -1;
            }
        }

        public int getDestinationTile() { return destinationTile; }

        /// <summary>Turns towards the target; true once facing it (or standing on it).</summary>
        public bool lookAT(Vector3 target)
        {
            Vector3 direction = target - position;
            direction.Y = 0;
            if (direction.LengthSquared() < 0.0001f)
            {
                return true;
            }
            turnTowards(direction);
            // Checked after this frame's turn, so it is true within 0.05 rad of the target
            // heading.
            return Math.Abs(MathHelper.WrapAngle(heading(direction, rotY) - rotY)) < 0.05f;
        }

        static float heading(Vector3 direction, float fallback)
        {
            if (direction.X == 0 && direction.Z == 0)
            {
                return fallback;
            }
            // rotY 0 faces -Z: direction (0,0,-1) gives atan2(0, 1) = 0, matching getForward.
            return (float)Math.Atan2(-direction.X, -direction.Z);
        }

        void turnTowards(Vector3 direction)
        {
            // WrapAngle picks the short way: from 3.0 towards -3.0 the difference is about +0.28,
            // not -6.0.
            float difference = MathHelper.WrapAngle(heading(direction, rotY) - rotY);
            float turn = TurnSpeed * elapsed;
            rotY = MathHelper.WrapAngle(rotY + MathHelper.Clamp(difference, -turn, turn));
        }

        /// <summary>Starts the named animation unless it is already the current one.</summary>
        public void startAnimation(string name, Vector3 target)
        {
            if (name != animation)
            {
                animation = name;
                animationTime = 0;
                // Only names starting with attack queue a shot.
                shotPending = name.StartsWith("attack");
            }
        }

        public void restartAnimation()
        {
            animationTime = 0;
            shotPending = animation.StartsWith("attack");
        }

        public void setAIStatus(string status)
        {
            aiStatus = status;
            startAnimation(status, position);
        }

        public string getAIStatus() { return aiStatus; }

        // Projectiles: flying ones, and this frame's impacts (one that landed on its target may still hit a box this frame)
        public bool hasProjectiles()
        {
            if (projectiles.Count > 0)
            {
                return true;
            }
            foreach (Projectile shot in impacts)
            {
                if (!shot.consumed)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Damage of a projectile inside the box (consumed: it hits once), 0 when none hits.</summary>
        public float CollisionDetection(BoundingBox box)
        {
            // Returns on the first hit, so one call takes at most one shot's damage; the struck
            // shot also becomes an impact but is marked consumed, so it cannot hit again.
            for (int i = 0; i < projectiles.Count; i++)
            {
                Projectile shot = projectiles[i];
                if (box.Contains(shot.position) != ContainmentType.Disjoint)
                {
                    projectiles.RemoveAt(i);
                    impact(shot);
                    shot.consumed = true;
                    // Damage is the ship's factor times the projectile kind's: 2 × 15 = 30.
                    return definition.damage * Projectiles.getDamage(shot.type);
                }
            }
            // Shots that reached their target this frame can still hit a box there, once.
            foreach (Projectile shot in impacts)
            {
                if (!shot.consumed && box.Contains(shot.position) != ContainmentType.Disjoint)
                {
                    shot.consumed = true;
                    return definition.damage * Projectiles.getDamage(shot.type);
                }
            }
            return 0;
        }

        /// <summary>A projectile struck (a box or the water): CheckProjectileCollided reports it this frame, drawParticles shows it.</summary>
        void impact(Projectile shot)
        {
            impacts.Add(shot);
            int effect = Asset_Handler.getParticleIndexFromName("cannon_hit");
            // -1 means no such effect is defined; the impact still counts, only without a splash.
            if (effect >= 0)
            {
                Splash splash = new Splash();
                splash.position = shot.position;
                splash.effect = new ParticleSystem(effect);
                splashes.Add(splash);
            }
        }

        /// <summary>Where a projectile of the given kind struck this frame; far away when none did.</summary>
        public Vector3 CheckProjectileCollided(int projectileIndex)
        {
            foreach (Projectile impact in impacts)
            {
                if (impact.type == projectileIndex)
                {
                    return impact.position;
                }
            }
            return NoImpact;
        }

        // Speed and misc
        public void setAdditionSpeed(float speed) { additionSpeed = speed; }
        public void setAdditionSpeed_Upgrade(float speed) { additionSpeedUpgrade = speed; }
        public bool getAddiTionalSpeed_upgradeSet() { return additionSpeedUpgrade > 0; }
        public void setUseAltHealthBarTexture(HEALTHBAR_TEXTURETYPE type) { healthBarType = type; }

        public void reSpawn(int playerTile)
        {
            // Lands on a random free tile within 4 tile indices of the player's, with path and
            // destination cleared.
            setTile(Grid.getRandomNonCollidingTile(playerTile - NearbyTiles, playerTile + NearbyTiles));
        }

        // Drawing
        public void Draw(string technique)
        {
            if (device == null || definition.model == null)
            {
                return;
            }
            device.BlendState = BlendState.Opaque;
            device.DepthStencilState = DepthStencilState.Default;
            device.RasterizerState = RasterizerState.CullCounterClockwise;
            Matrix[] bones = new Matrix[definition.model.Bones.Count];
            definition.model.CopyAbsoluteBoneTransformsTo(bones);
            Matrix world = getWorldMatrix();
            foreach (ModelMesh mesh in definition.model.Meshes)
            {
                // Every mesh effect must be a BasicEffect; the foreach cast throws otherwise.
                foreach (BasicEffect meshEffect in mesh.Effects)
                {
                    meshEffect.World = bones[mesh.ParentBone.Index] * world;
                    meshEffect.View = VIEW;
                    meshEffect.Projection = PROJECTION;
                    // tint multiplies the diffuse colour; Vector3.One leaves the texture colours
                    // as they are.
                    meshEffect.DiffuseColor = tint;
                    meshEffect.TextureEnabled = definition.texture != null;
                    meshEffect.Texture = definition.texture;
                    meshEffect.LightingEnabled = true;
                    meshEffect.AmbientLightColor = Graphics_Settings.Ambient;
                    meshEffect.DirectionalLight0.Enabled = true;
                    meshEffect.DirectionalLight0.Direction = Graphics_Settings.LightDir;
                    meshEffect.DirectionalLight0.DiffuseColor = Graphics_Settings.LightColor;
                }
                mesh.Draw();
            }
        }

        public void DrawHealthBar()
        {
            if (device == null)
            {
                return;
            }
            Texture2D texture = healthBarType == HEALTHBAR_TEXTURETYPE.ENEMY ? healthBarEnemyTexture : healthBarTexture;
            // The bar sits 4 units above the top of the bounding box.
            Vector3 above = position + new Vector3(0, getGlobalBoundingBox().Max.Y - position.Y + 4, 0);
            // Example: 30 of 120 fills a quarter, 4 of the bar's 16 units; a maximum of 0 or less
            // shows empty.
            float fill = maxHealth > 0 ? currentHealth / maxHealth : 0;
            // A dark translucent full bar is drawn first, then the filled part in white on top.
            drawBillboard(texture, above, 16, 1.6f, 1, new Color(40, 40, 40, 160));
            drawBillboard(texture, above, 16, 1.6f, fill, Color.White);
            device.DepthStencilState = DepthStencilState.Default;
            device.BlendState = BlendState.Opaque;
        }

        /// <summary>Dots on the tiles still to sail.</summary>
        public void DrawPath()
        {
            if (device == null)
            {
                return;
            }
            foreach (int step in path)
            {
                Grid.DrawFlatQuad(device, effect, dotTexture, Grid.getTilePosition(step), Grid.getTileSize() * 0.25f, Color.White, VIEW, PROJECTION);
            }
        }

        /// <summary>The player ship's ground marks: the hovered tile and its path.</summary>
        public void drawDecals()
        {
            if (lookAtType == EnemyLookATType.PLAYER_SHIP)
            {
                Grid.DrawSelection(VIEW, PROJECTION);
                DrawPath();
            }
        }

        /// <summary>The hit effect at each recent impact.</summary>
        public void drawParticles()
        {
            if (device == null)
            {
                return;
            }
            foreach (Splash splash in splashes)
            {
                splash.effect.Draw();
            }
        }

        public void drawProjectiles()
        {
            foreach (Projectile shot in projectiles)
            {
                Projectiles.Draw(shot.type, shot.position);
            }
        }

        /// <summary>A camera-facing quad centred on centre, filled from its left edge to the given fraction (writes depth: the terrain is drawn later).</summary>
        static void drawBillboard(Texture2D texture, Vector3 centre, float width, float height, float fill, Color color)
        {
            // The inverted view gives the camera's right and up in world space, so the quad always
            // faces it.
            Matrix camera = Matrix.Invert(VIEW);
            Vector3 left = centre - camera.Right * (width / 2);
            Vector3 right = left + camera.Right * (width * MathHelper.Clamp(fill, 0, 1));
            Vector3 up = camera.Up * (height / 2);
            // U runs 0..fill along with the width, so a part-filled bar crops the texture instead
            // of squashing it.
            VertexPositionTexture[] quad =
            {
                new VertexPositionTexture(left + up, new Vector2(0, 0)),
                new VertexPositionTexture(right + up, new Vector2(fill, 0)),
                new VertexPositionTexture(left - up, new Vector2(0, 1)),
                new VertexPositionTexture(right - up, new Vector2(fill, 1))
            };
            Grid.DrawQuad(device, effect, texture, quad, color, VIEW, PROJECTION, DepthStencilState.Default);
        }
    }
}
