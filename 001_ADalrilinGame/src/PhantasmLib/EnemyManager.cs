/*
 * Keeps the current zone's enemy robots with their status timers, and turns damage into kills,
 * sinking wrecks and dropped model IDs. Each frame UpdateGameVariables counts the timers down by
 * elapsedTime, applies poison and removes wrecks that have finished sinking. Each frame update
 * also moves every robot toward the target, or toward the nearest other enemy while it is
 * fighting, and totals the hits on the target. Area calls such as SetBlindRobot act on living
 * enemies within a radius. Save writes poisoned enemies first, so Load can restore the flag from a
 * single count.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;

namespace PhantasmLib
{
    // the zone's enemy ships: their health, kills, drops and status effects
    // save (and zone file): enemy count, respawn (0), cursed count, then "definitionName tile health" a line, cursed first
    public static class EnemyManager
    {
        /// <summary>
        /// SinkTime is how long, in elapsedTime units, a wreck keeps sinking before it leaves the
        /// list. The next three constants are how long each status lasts once set.
        /// </summary>
        const float SinkTime = 3f;
        const float FreezeTime = 6f;
        const float BlindTime = 8f;
        const float FightTime = 10f;
        const float PoisonPerSecond = 0.02f; // of the maximum health
        /// <summary>
        /// This thin box lies far from the play area and is reported for dead enemies. That keeps
        /// the indices from getRobotBoundingBoxes aligned with the list while no nearby box can
        /// touch a wreck.
        /// </summary>
        static readonly BoundingBox Gone = new BoundingBox(new Vector3(100000f, -100001f, 100000f), new Vector3(100000f, -100000f, 100000f));

        /// <summary>
        /// definition and modelID are fixed when the enemy is added. frozen, blind and fighting
        /// hold the time left, and sunk counts up after death. poisoned stays set until death.
        /// </summary>
        class Enemy
        {
            public Robot robot;
            public int definition;
            public int modelID;
            public bool dead;
            public float sunk;
            public float frozen;
            public float blind;
            public float fighting;
            public bool poisoned;
        }

        public static float elapsedTime;
        public static int LastKilledEnemyModelID = -1;
        static List<Enemy> enemies = new List<Enemy>();
        static Queue<int> drops = new Queue<int>();
        static Random random = new Random();
        /// <summary>
        /// Total kills. StaticInit leaves this total as it is.
        /// </summary>
        static int killed;
        /// <summary>
        /// kill sets this when the total reaches a multiple of 10, and update clears it at its
        /// start.
        /// </summary>
        static bool killed10;

        public static void StaticInit(bool a, bool b)
        {
            // Clears the robots and pending drops and resets the drop slot. The kill total is
            // kept.
            removeALLRobots();
            drops.Clear();
            killed10 = false;
            LastKilledEnemyModelID = -1;
        }

        /// <summary>Counts down the status effects, poisons and sinks (per frame, by elapsedTime).</summary>
        public static void UpdateGameVariables()
        {
            // The loop runs over a copy because wrecks that have finished sinking are removed from
            // the list during it.
            foreach (Enemy enemy in enemies.ToArray())
            {
                if (enemy.dead)
                {
                    enemy.sunk += elapsedTime;
                    enemy.robot.sink = enemy.sunk;
                    // With about 0.0167 per frame at 60 frames a second, a wreck is removed after
                    // about 180 frames.
                    if (enemy.sunk > SinkTime)
                    {
                        enemies.Remove(enemy);
                    }
                    continue;
                }
                // Timers clamp at zero, so a later Set call always restarts them from the full
                // duration.
                enemy.frozen = Math.Max(0, enemy.frozen - elapsedTime);
                enemy.blind = Math.Max(0, enemy.blind - elapsedTime);
                enemy.fighting = Math.Max(0, enemy.fighting - elapsedTime);
                if (enemy.poisoned)
                {
                    // With a getHealth() of 100, poison costs 2 points a second, so an enemy at
                    // full health lasts about 50 seconds.
                    damage(enemy, -enemy.robot.getHealth() * PoisonPerSecond * elapsedTime);
                }
                enemy.robot.frozen = enemy.frozen > 0;
                enemy.robot.blind = enemy.blind > 0;
                // Only one tint shows. Frozen wins over blind, blind over fighting, and fighting
                // over poisoned.
                if (enemy.frozen > 0)
                {
                    enemy.robot.tint = new Vector3(0.5f, 0.8f, 1f);
                }
                else if (enemy.blind > 0)
                {
                    enemy.robot.tint = new Vector3(0.35f);
                }
                else if (enemy.fighting > 0)
                {
                    enemy.robot.tint = new Vector3(0.8f, 0.4f, 1f);
                }
                else if (enemy.poisoned)
                {
                    enemy.robot.tint = new Vector3(0.5f, 1f, 0.4f);
                }
                else
                {
                    enemy.robot.tint = Vector3.One;
                }
            }
        }

        /// <summary>Runs every enemy against the target (fighting ones against the nearest other enemy); returns the
        /// target's health change from their hits (0 or less).</summary>
        public static float update(bool update, Vector3 targetPosition, BoundingBox targetBox, int targetTile, bool b)
        {
            // killed10 lasts from the kill that sets it until this next call.
            killed10 = false;
            // One queued drop is handed over per frame, and only once the game has reset the slot
            // to -1.
            if (LastKilledEnemyModelID == -1 && drops.Count > 0)
            {
                LastKilledEnemyModelID = drops.Dequeue();
            }
            // When the caller holds updates, nothing moves and 0 is returned, but the drop
            // hand-off above still runs.
            if (!update)
            {
                return 0;
            }
            float targetDamage = 0;
            foreach (Enemy enemy in enemies.ToArray())
            {
                // A fighting enemy with no other living enemy gets a null foe and falls back to
                // the target.
                Enemy foe = enemy.fighting > 0 && !enemy.dead ? nearestOther(enemy) : null;
                if (foe == null)
                {
                    enemy.robot.Update(true, targetPosition, targetTile);
                    if (enemy.robot.hasProjectiles())
                    {
                        // Hits are summed as positive values and negated on return. For example,
                        // two hits of 5 give -10.
                        targetDamage += enemy.robot.CollisionDetection(targetBox);
                    }
                    continue;
                }
                enemy.robot.Update(true, foe.robot.getPosition(), foe.robot.getTile());
                // A fighting enemy's projectiles are tested against every other living enemy, not
                // only its foe. Each hit goes through damage, so it can kill.
                foreach (Enemy other in enemies.ToArray())
                {
                    if (other != enemy && !other.dead && enemy.robot.hasProjectiles())
                    {
                        damage(other, -enemy.robot.CollisionDetection(other.robot.getGlobalBoundingBox()));
                    }
                }
            }
            return -targetDamage;
        }

        /// <summary>
        /// Scans linearly for the closest living enemy other than the given one, returning null
        /// when there is none.
        /// </summary>
        static Enemy nearestOther(Enemy enemy)
        {
            Enemy nearest = null;
            float best = float.MaxValue;
            foreach (Enemy other in enemies)
            {
                float distance = Vector3.Distance(other.robot.getPosition(), enemy.robot.getPosition());
                if (other != enemy && !other.dead && distance < best)
                {
                    best = distance;
                    nearest = other;
                }
            }
            return nearest;
        }

        static void damage(Enemy enemy, float delta)
        {
            // Dead enemies take no more damage, so a wreck is never killed or dropped twice. A
            // zero delta is ignored.
            if (enemy.dead || delta == 0)
            {
                return;
            }
            // A negative delta harms and a positive one heals. Health at 0 or below counts as a
            // kill.
            enemy.robot.setHealth_increment(delta);
            if (enemy.robot.getCurrentHealth() <= 0)
            {
                kill(enemy);
            }
        }

        // a kill's drop goes out through LastKilledEnemyModelID, which the game reads and resets once a frame: one a frame
        static void kill(Enemy enemy)
        {
            // The enemy stays in the list as a sinking wreck until UpdateGameVariables removes it.
            enemy.robot.setCurrentHealth(0);
            enemy.robot.hunting = false;
            enemy.robot.frozen = false;
            enemy.robot.tint = Vector3.One;
            enemy.dead = true;
            killed++;
            // This is true at the 10th, 20th, 30th kill and so on.
            if (killed % 10 == 0)
            {
                killed10 = true;
            }
            // Suppose there are three kills in one frame. The first model ID goes out at once, and
            // the other two are queued for update to hand out on later frames.
            if (LastKilledEnemyModelID == -1)
            {
                LastKilledEnemyModelID = enemy.modelID;
            }
            else
            {
                drops.Enqueue(enemy.modelID);
            }
        }

        public static void draw()
        {
            // Wrecks are still drawn while they sink, but without a health bar.
            foreach (Enemy enemy in enemies)
            {
                enemy.robot.Draw(Graphics_Settings.ShaderTechnique);
                if (!enemy.dead)
                {
                    enemy.robot.DrawHealthBar();
                }
            }
        }

        public static void DrawDecals()
        {
            foreach (Enemy enemy in enemies)
            {
                enemy.robot.drawDecals();
            }
        }

        public static void DrawParticlesAndProjectiles()
        {
            foreach (Enemy enemy in enemies)
            {
                enemy.robot.drawParticles();
                enemy.robot.drawProjectiles();
            }
        }

        public static void Save(ref StreamWriter sw)
        {
            // afloat ends up holding the poisoned enemies followed by the rest. Dead wrecks are
            // not saved.
            List<Enemy> afloat = new List<Enemy>();
            List<Enemy> healthy = new List<Enemy>();
            foreach (Enemy enemy in living())
            {
                if (enemy.poisoned)
                {
                    afloat.Add(enemy);
                }
                else
                {
                    healthy.Add(enemy);
                }
            }
            int cursed = afloat.Count;
            afloat.AddRange(healthy);
            // The header holds the living count, a respawn value of 0, then how many leading lines
            // are poisoned.
            sw.WriteLine(afloat.Count);
            sw.WriteLine(0);
            sw.WriteLine(cursed);
            foreach (Enemy enemy in afloat)
            {
                // Fields are separated by spaces, so Load depends on definition names without
                // whitespace. The invariant culture keeps the decimal point a dot.
                sw.WriteLine(Robot_Handler.getDefinition(enemy.definition).name + " " + enemy.robot.getTile() + " " + enemy.robot.getCurrentHealth().ToString(CultureInfo.InvariantCulture));
            }
        }

        public static void Load(ref StreamReader sr, int playerTile)
        {
            removeALLRobots();
            int count = int.Parse(sr.ReadLine().Trim(), CultureInfo.InvariantCulture);
            // Skips the respawn line.
            sr.ReadLine();
            int cursed = int.Parse(sr.ReadLine().Trim(), CultureInfo.InvariantCulture);
            for (int i = 0; i < count; i++)
            {
                string[] parts = sr.ReadLine().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                // AddRobot can refuse an entry, so health and poison are set only when the list
                // grew. The poison test uses the line index, so a refused line still counts toward
                // the cursed lines.
                int before = enemies.Count;
                AddRobot(Robot_Handler.LoadLevelRobot(parts[0]), int.Parse(parts[1], CultureInfo.InvariantCulture), EnemyLookATType.PLAYER_OBJECT, playerTile);
                if (enemies.Count > before)
                {
                    enemies[before].robot.setCurrentHealth(float.Parse(parts[2], CultureInfo.InvariantCulture));
                    enemies[before].poisoned = i < cursed;
                }
            }
        }

        /// <summary>
        /// A negative definition or an off-grid tile is dropped silently. New enemies start hunting
        /// and use the enemy health-bar texture.
        /// </summary>
        public static void AddRobot(int definition, int tile, EnemyLookATType lookAtType, int playerTile)
        {
            if (definition < 0 || tile < 0 || tile >= Grid.getNumberTiles())
            {
                return;
            }
            Enemy enemy = new Enemy();
            enemy.definition = definition;
            enemy.modelID = Robot_Handler.getDefinition(definition).modelID;
            enemy.robot = new Robot(definition, tile, null, lookAtType, 0, playerTile);
            enemy.robot.hunting = true;
            enemy.robot.setUseAltHealthBarTexture(HEALTHBAR_TEXTURETYPE.ENEMY);
            enemies.Add(enemy);
        }

        public static void removeALLRobots()
        {
            foreach (Enemy enemy in enemies)
            {
                enemy.robot.leaveGrid();
            }
            enemies.Clear();
        }

        public static int getNumberofRobots(int modelID)
        {
            int count = 0;
            foreach (Enemy enemy in enemies)
            {
                // Counts living enemies of one model, leaving out sinking wrecks.
                if (!enemy.dead && enemy.modelID == modelID)
                {
                    count++;
                }
            }
            return count;
        }

        public static int getNumberOfEnemies()
        {
            return living().Count;
        }

        public static int getNumberOfEneKilled()
        {
            return killed;
        }

        /// <summary>True in the frame the kill count reached a multiple of 10.</summary>
        public static bool isNumberEnemyKilled10()
        {
            return killed10;
        }

        /// <summary>Each enemy's box, in enemy order (a sinking wreck's is far away).</summary>
        public static IList<BoundingBox> getRobotBoundingBoxes()
        {
            // Dead enemies keep their slot, so each index here matches the one updateEnemyHealth
            // takes. Removing a wreck shifts later indices, so both calls belong in the same
            // frame.
            List<BoundingBox> boxes = new List<BoundingBox>();
            foreach (Enemy enemy in enemies)
            {
                boxes.Add(enemy.dead ? Gone : enemy.robot.getGlobalBoundingBox());
            }
            return boxes;
        }

        public static void updateEnemyHealth(EnemyType type, int index, float delta)
        {
            // type is not read, and indices off the list are ignored.
            if (index >= 0 && index < enemies.Count)
            {
                damage(enemies[index], delta);
            }
        }

        static List<Enemy> within(Vector3 position, float radius)
        {
            List<Enemy> near = new List<Enemy>();
            foreach (Enemy enemy in enemies)
            {
                // The radius is inclusive, and wrecks never count as in range.
                if (!enemy.dead && Vector3.Distance(enemy.robot.getPosition(), position) <= radius)
                {
                    near.Add(enemy);
                }
            }
            return near;
        }

        static List<Enemy> living()
        {
            List<Enemy> alive = new List<Enemy>();
            foreach (Enemy enemy in enemies)
            {
                if (!enemy.dead)
                {
                    alive.Add(enemy);
                }
            }
            return alive;
        }

        /// <summary>Model IDs of the enemies within the radius, null when there are none.</summary>
        public static int[] getEnemiesInRange(Vector3 position, float radius)
        {
            List<Enemy> near = within(position, radius);
            if (near.Count == 0)
            {
                return null;
            }
            int[] ids = new int[near.Count];
            for (int i = 0; i < near.Count; i++)
            {
                ids[i] = near[i].modelID;
            }
            return ids;
        }

        public static void updateEnemyHealthDistanceFromCollision(Vector3 position, float radius, float delta)
        {
            // The same delta goes to each enemy in range, and it must be negative to harm.
            foreach (Enemy enemy in within(position, radius))
            {
                damage(enemy, delta);
            }
        }

        /// <summary>Enemies within the radius fight each other for a while.</summary>
        public static void SetAttackAnotherEnemyFlag(Vector3 position, float radius)
        {
            foreach (Enemy enemy in within(position, radius))
            {
                // Assigning rather than adding means a repeat hit restarts the timer instead of
                // stacking it.
                enemy.fighting = FightTime;
            }
        }

        /// <summary>Enemies within the radius wander and hold fire for a while.</summary>
        public static void SetBlindRobot(Vector3 position, float radius)
        {
            foreach (Enemy enemy in within(position, radius))
            {
                enemy.blind = BlindTime;
            }
        }

        /// <summary>Enemies within the radius freeze for a while.</summary>
        public static void SetUpdateFlag(Vector3 position, float radius)
        {
            foreach (Enemy enemy in within(position, radius))
            {
                enemy.frozen = FreezeTime;
            }
        }

        /// <summary>Enemies within the radius are poisoned: they lose health until they sink.</summary>
        public static void SetSlowlyDieRobots(Vector3 position, float radius)
        {
            foreach (Enemy enemy in within(position, radius))
            {
                // Poison has no timer and lasts until the enemy dies.
                enemy.poisoned = true;
            }
        }

        public static void KillRandomEnemies(int count)
        {
            List<Enemy> alive = living();
            // Victims are picked without repeats, and asking for more than are alive kills them
            // all. The kills go through kill, so they count toward the total and produce drops.
            for (int i = 0; i < count && alive.Count > 0; i++)
            {
                Enemy victim = alive[random.Next(alive.Count)];
                alive.Remove(victim);
                kill(victim);
            }
        }
    }
}
