/*
 * Builds one arena of a level from a seed: the constructor draws enemies, items, weapons and both
 * conversations in a fixed order from one seeded Random, and a subclass supplies the tile maps and
 * trail effect and then calls setLocations to place entrances and enemies on open tiles. Each
 * frame update animates the maps, starts the opening and closing conversations when their
 * conditions hold, and resolves collisions: entity against entity first, then against tiles. It
 * then applies weapon hits, boulder cracks and item pickups, and finally updates enemies, items,
 * maps and dialogs. Draw is called once for the background layer and once for the foreground
 * layer.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BriraVo.Collisions;
using BriraVo.Dialog;
using BriraVo.Levels.Arenas;
using BriraVo.Levels.TileMaps;
using BriraVo.Sprites;
using BriraVo.Sprites.Enemies;
using BriraVo.Sprites.Items;
using BriraVo.Sprites.ParticleEffects;
using BriraVo.Sprites.Weapons;
using BriraVo.Util;

namespace BriraVo.Levels
{
    /// <summary>
    /// Arena type constants double as indexes into the tile set array that subclasses receive, and
    /// collideWithTiles picks a friction rule from arenaType.
    /// </summary>
    public abstract class Arena
    {
        /// <summary>
        /// Assigned only when finalArena is true; otherwise it stays null, so code reading it must
        /// check finalArena first, as update does.
        /// </summary>
        public EnemyBaron boss;

        /// <summary>
        /// Flips on every update call, so the maps animate on every second frame.
        /// </summary>
        public bool animateStep;

        public int arenaPosition; //the x value for the left edge of this arena

        /// <summary>
        /// Both arrays hold one tile coordinate per player slot; getEntrance and getExit turn them
        /// into world positions at the tile centre.
        /// </summary>
        public MapCoordinate[] entrances;
        public MapCoordinate[] exits;

        /// <summary>
        /// Subclasses fill this array. Index 0 supplies the tile size used for placement, and
        /// getOpenPoints leaves index 0 out when it looks for blocked tiles.
        /// </summary>
        public TileMap[] maps;

        public Conversation initialConversation;
        public Conversation finalConversation;

        public ParticleEffect trailFx;

        /// <summary>
        /// Cooldowns counted in update calls: a damage sound sets its timer to 30 and no sound of
        /// that kind plays again until update has counted it back to zero.
        /// </summary>
        private int damageSfxTimerHero;
        private int damageSfxTimerEnemy;

        public const int NATURE = 0;
        public const int TOWN = 1;
        public const int CASTLE = 2;
        
        /// <summary>
        /// The first normalEnemyCount entries are the ordinary enemies; in a final arena one extra
        /// slot at the end holds the boss.
        /// </summary>
        public BaseEnemy[] enemies;

        public ItemBlob[] items;
        
        public int arenaType; 

        public Vector2 centerPoint; //the x and y for the center of this arena
          
        /// <summary>
        /// Compared with the squared velocity, so trails start above a speed of about 223.6 (the
        /// square root of 50000).
        /// </summary>
        protected const float trailMinSpeed = 50000.0f;

        public bool finalArena;

        protected int normalEnemyCount;

        /// <summary>
        /// Reused for each particle emission instead of building a new vector each time.
        /// </summary>
        private Vector2 emitVector;

        /// <summary>
        /// Indexed by each active player's characterIndex and rebuilt every update, so a
        /// characterIndex must lie below Main.MAX_PLAYERS.
        /// </summary>
        private bool[] characterUsage = new bool[Main.MAX_PLAYERS];

        /// <summary>
        /// Row and column are relative to this arena's left edge; update asks this before emitting
        /// a trail particle under a fast entity.
        /// </summary>
        public abstract bool isEmitTile(int row, int col);

        /// <summary>
        /// Chains to the full constructor with finalArena set to false, so no boss slot is made.
        /// </summary>
        public Arena(int seed, int arenaPosition, int arenaType)
            : this(seed,arenaPosition,arenaType,false)
        {
            
        }

        public Arena(int seed, int arenaPosition, int arenaType, bool finalArena)
        {
            // Every later random choice draws from this one generator in a fixed order, so the
            // same seed always gives the same enemies, conversations, items and weapons; moving or
            // adding a rand.Next() call changes every draw after it.
            Random rand = new Random(seed);
            // Centre of a 1280 by 720 arena shifted by its position; at arenaPosition 1280 the
            // centre is (1920, 360).
            centerPoint = new Vector2(640.0f + (float)arenaPosition, 360.0f);
            this.finalArena = finalArena;
            this.arenaType = arenaType;
            this.arenaPosition = arenaPosition;
            entrances = new MapCoordinate[Main.MAX_PLAYERS];
            exits = new MapCoordinate[Main.MAX_PLAYERS];
            for (int i = 0; i < Main.MAX_PLAYERS; i++)
            {
                // Exit rows step down one per player while the column alternates between 15 and
                // 16; player 0 gets (2, 15) and player 1 gets (3, 16).
                exits[i] = new MapCoordinate(i + 2, i % 2 == 0 ? 15 : 16);
            }

            // Records which enemy types appear, indexed by enemyType, so the conversations can
            // refer to the enemies actually present.
            bool[] enemyTypes = new bool[4];
            for (int i = 0; i < enemyTypes.Length; i++)
            { enemyTypes[i] = false; }
            

            normalEnemyCount = Util.Distributions.getEnemyCount(rand.Next(), arenaType);
            // Adds one slot at the end for the boss when this is the final arena.
            enemies = new BaseEnemy[normalEnemyCount + (finalArena?1:0)];
            for (int i = 0; i < normalEnemyCount; i++)
            {
                enemies[i] = Util.Distributions.getEnemy(rand.Next(), arenaType, arenaPosition);
                enemyTypes[enemies[i].enemyType] = true;
            }
            if (finalArena)
            {
                // The boss is stored both in boss and in the last enemy slot, so it takes part in
                // the enemy loops in update as well as the boss checks.
                boss = Util.EntityManager.getBaron(arenaPosition);
                enemies[normalEnemyCount] = boss;
            }
            // Written after the loop, so the BARON flag ends up matching finalArena whatever the
            // normal enemies set.
            enemyTypes[BaseEnemy.BARON] = finalArena;

            // Both conversations get their own seed from the shared generator, and they see the
            // same enemy-type flags.
            initialConversation = new Conversation(rand.Next(), true, enemyTypes, finalArena);
            finalConversation = new Conversation(rand.Next(), false, enemyTypes, finalArena);

            int itemCount = Util.Distributions.getItemCount(rand.Next(), arenaType);
            int weaponCount = Util.Distributions.getWeaponCount(rand.Next(), arenaType);
            // Weapons are stored after the regular items in one array; count keeps a single
            // running index across both loops.
            items = new ItemBlob[itemCount + weaponCount];
            int count = 0;
            for (int i = 0; i < itemCount; i++)
            {
                items[count++] = Util.Distributions.getItem(rand.Next(), arenaType, arenaPosition);
            }
            for (int i = 0; i < weaponCount; i++)
            {
                items[count++] = Util.Distributions.getWeaponItem(rand.Next(), arenaType, arenaPosition);
            }
        }

        /// <summary>
        /// Needs maps to be filled first, because it reads open tiles from maps and tile size from
        /// maps[0]. getOpenPoints must return at least one point, since an empty list makes
        /// coors[index] throw. The coordinates are objects whose used flag is changed in place, so
        /// marking one here keeps later steps from landing on it.
        /// </summary>
        protected void setLocations(int seed)
        {
            Random rand = new Random(seed);
            int index = 0;
            List<MapCoordinate> coors = getOpenPoints();
            for (int i = 0; i < entrances.Length; i++)
            {
                // The first entrance is the first open point in ring order, the one nearest the
                // arena centre; later entrances advance 3 to 6 places each time, wrapping round
                // the list.
                entrances[i] = coors[index];
                coors[index].used = true;
                int endFailCount = 0;
                while (coors[index].used)
                {
                    index += rand.Next(4) + 3;
                    index %= coors.Count;

                    endFailCount++;
                    // After more than 5000 steps without finding an unused point, this entrance is
                    // set to the first open point and the search stops.
                    if (endFailCount > 5000)
                    {
                        entrances[i] = coors[0];
                        break;
                    }
                }
            }

            // Enemies start from the middle of the list, away from the centre-most points given to
            // entrances, and advance 5 to 14 places per enemy. Only the normal enemies are placed
            // here; the boss slot is left alone.
            index = coors.Count / 2;
            for (int i = 0; i < normalEnemyCount; i++)
            {
                // Converts a tile to the world position of its centre. With tiles 32 pixels wide,
                // column 4 in an arena at 1280 gives 1280 + 128 + 16 = 1424.
                enemies[i].pos.X = arenaPosition + coors[index].col * maps[0].set.sprite.width + maps[0].set.sprite.width / 2;
                enemies[i].pos.Y = coors[index].row * maps[0].set.sprite.height + maps[0].set.sprite.height / 2;
                coors[index].used = true;
                int endFailCount = 0;
                while (coors[index].used)
                {
                    index += rand.Next(10) + 5;
                    index %= coors.Count;

                    endFailCount++;
                    if (endFailCount > 5000)
                    {
                        // After more than 5000 failed steps the enemy goes to the last open point,
                        // the outermost one in ring order.
                        enemies[i].pos.X = arenaPosition + coors[coors.Count - 1].col * maps[0].set.sprite.width + maps[0].set.sprite.width / 2;
                        enemies[i].pos.Y = coors[coors.Count - 1].row * maps[0].set.sprite.height + maps[0].set.sprite.height / 2;
                        break;
                    }
                }
                // Called after the final position is written, so it receives the spawn point
                // itself.
                enemies[i].setPrevPos();
            }
        }
        
        /// <summary>
        /// An arena counts as beaten only when both conversations have completed and no enemy, the
        /// boss included, is still in use.
        /// </summary>
        public bool beaten()
        {
            if (!initialConversation.completed || !finalConversation.completed)
            {
                return false;
            }
            if (enemiesStillActive())
            {
                return false;
            }
            return true;
        }

        protected bool enemiesStillActive()
        {
            for (int e = 0; e < enemies.Length; e++)
            {
                if (enemies[e].inUse)
                { return true; }
            }
            return false;
        }

        /// <summary>
        /// Returns unblocked tiles in rings of growing distance from the arena centre. A tile is
        /// blocked when any collidable map after maps[0] marks it not walkable. Each map's rows and
        /// cols must not exceed the default size, or indexing blocked throws. Row 0 and column 0
        /// are never returned because the bounds tests use greater than zero.
        /// </summary>
        protected List<MapCoordinate> getOpenPoints()
        {
            bool[,] blocked = new bool[TileMap.defaultRows, TileMap.defaultColumns];
            for (int m = 1; m < maps.Length; m++)
            {
                if (maps[m].collidable)
                {
                    for (int r = 0; r < maps[m].rows; r++)
                    {
                        for (int c = 0; c < maps[m].cols; c++)
                        {
                            if (maps[m].collidable && !maps[m].map[r, c].walkable)
                            {
                                blocked[r, c] = true;
                            }
                        }
                    }
                }
            }
            
            List<MapCoordinate> points = new List<MapCoordinate>();
            int startRow, startCol;
            startRow = TileMap.defaultRows / 2;
            startCol = TileMap.defaultColumns / 2;
            int max = TileMap.defaultColumns / 2;
            // Ring v visits the left and right columns at distance v over rows -v to v, then the
            // top and bottom rows at distance v over the columns in between. For v = 1 that is six
            // side cells and two end cells, eight in all.
            for (int v = 0; v < max; v++)
            {
                for (int h = -v; h < v+1; h++)
                {
                    if (startRow + h > 0 && startRow + h < blocked.GetLength(0))
                    {
                        if (startCol - v > 0 && startCol - v < blocked.GetLength(1) && !blocked[startRow + h, startCol - v])
                        {
                            points.Add(new MapCoordinate(startRow + h, startCol - v));
                        }
                        if (startCol + v > 0 && startCol + v < blocked.GetLength(1) && !blocked[startRow + h, startCol + v])
                        {
                            points.Add(new MapCoordinate(startRow + h, startCol + v));
                        }
                    }
                }
                for (int h = -v + 1; h < v; h++)
                {
                    if (startCol + h > 0 && startCol + h < blocked.GetLength(1))
                    {
                        if (startRow - v > 0 && startRow - v < blocked.GetLength(0) && !blocked[startRow - v, startCol + h])
                        {
                            points.Add(new MapCoordinate(startRow - v, startCol + h));
                        }
                        if (startRow + v > 0 && startRow + v < blocked.GetLength(0) && !blocked[startRow + v, startCol + h])
                        {
                            points.Add(new MapCoordinate(startRow + v, startCol + h));
                        }
                    }
                }
            }
            return points;
        }

        public bool hasGamePlayStarted()
        {
            return (initialConversation.completed);
        }

        /// <summary>
        /// Only players not leaping and enemies not dying take part; the boss is included only
        /// while it is running away.
        /// </summary>
        protected void handleEntityEntityCollisions(BasePlayerCharacter[] players, float elapsedTime)
        {
            List<CollidableGameEntity> entities = new List<CollidableGameEntity>();
            for (int p = 0; p < players.Length; p++)
            {
                if (players[p].inUse && !players[p].isLeaping())
                {
                    entities.Add(players[p]);
                }
            }
            for (int e = 0; e < enemies.Length; e++)
            {
                if (enemies[e].inUse && !enemies[e].isDying())
                {
                    if (enemies[e].isBaron)
                    {
                        if (((EnemyBaron)enemies[e]).isRunningAway)
                        {
                            entities.Add(enemies[e]);
                        }
                    }
                    else
                    {
                        entities.Add(enemies[e]);
                    }
                }
            }
            // The loop makes at most 16 passes, which bounds the work when speedSwap does not
            // separate a pair. It also bounds the work when isAnyEntityEntityCollision reports a
            // pair this list leaves out, since that check does not filter the boss by
            // isRunningAway.
            int cntr = 16;
            while (isAnyEntityEntityCollision(players) && cntr > 0)
            {
                cntr--;
                for (int i = 0; i < entities.Count; i++)
                {
                    for (int j = i + 1; j < entities.Count; j++)
                    {
                        if (entities[i].isColliding(entities[j]))
                        {
                            // Each overlapping pair is handled once per pass, because j starts
                            // after i.
                            entities[i].speedSwap(entities[j], elapsedTime);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The order of steps matters. Conversations are started before movement so that enemies
        /// freeze in the same frame. Entity collisions are settled before tile collisions, so speed
        /// swaps are then clamped by walls. The conversations are updated last, after all gameplay
        /// changes of the frame.
        /// </summary>
        public virtual void update(float elapsedTime, BasePlayerCharacter[] players, GameInput input)
        {
            if (animateStep)
            {
                for (int m = 0; m < maps.Length; m++)
                {
                    maps[m].animate();
                }
            }
            animateStep = !animateStep;

            if (damageSfxTimerHero > 0)
            {
                damageSfxTimerHero--;
            }

            if (damageSfxTimerEnemy > 0)
            {
                damageSfxTimerEnemy--;
            }

            // With no enemy left in use, any active speed-up is removed from every in-use player.
            if (!enemiesStillActive())
            {
                for (int p = 0; p < players.Length; p++)
                {
                    if (players[p].inUse && players[p].statusSpeedUp > 0)
                    {
                        players[p].killSpeedUp();
                    }
                }
            }

            bool isStatusEffected = false;
            for (int p = 0; p < players.Length && !isStatusEffected; p++)
            {
                if (players[p].inUse && players[p].isStatusEffected())
                { isStatusEffected = true; }
            }
            
            //give the characters their dialog
            int playersLeft = 0;
            for (int i = 0; i < characterUsage.Length; i++)
            { characterUsage[i] = false; }
            for (int p = 0; p < players.Length; p++)
            {
                if (players[p].inUse)
                {
                    characterUsage[players[p].characterIndex] = true;
                    playersLeft++;
                }
            }
            bool isLeaping = false;
            for (int p = 0; p < players.Length && !isLeaping; p++)
            {
                if (!isLeaping && players[p].inUse && players[p].isLeaping())
                { isLeaping = true; }
            }
            if (playersLeft > 0)
            {
                // The opening conversation starts once at least one player is present and no
                // player is mid-leap.
                if (!initialConversation.isActive() &&
                    !initialConversation.completed &&
                    !isLeaping)
                {
                    initialConversation.activate(characterUsage);
                }

                // The closing conversation waits until all enemies are gone and no player carries
                // a status effect.
                if (!enemiesStillActive() &&
                    !isStatusEffected &&
                    !finalConversation.isActive() &&
                    !finalConversation.completed)
                {
                    // In a non-final arena boss is null, and the short-circuit keeps it from being
                    // read.
                    if (!finalArena || !boss.inUse)
                    {
                        finalConversation.activate(characterUsage);
                    }
                }
            }
            
            handleEntityEntityCollisions(players, elapsedTime);
            //collide players with tiles
            for (int p = 0; p < players.Length; p++)
            {
                if (players[p].inUse && !players[p].isLeaping())
                {
                    collideWithTiles(players[p], elapsedTime);
                }
            }
            
            //collide enemies with tiles
            for (int e = 0; e < enemies.Length; e++)
            {
                if (enemies[e].inUse && !enemies[e].isDying())
                {
                    collideWithTiles(enemies[e], elapsedTime);
                }
            }

            #region player entity weapon tile & item collisions

            for (int p = 0; p < players.Length; p++)
            {
                if (players[p].inUse && !players[p].isLeaping())
                {
                    Vector2 vel = players[p].getVel();
                    // Compares squared velocity to avoid a square root; a velocity of (200, 150)
                    // squares to 62500, which is above 50000, so a particle is emitted.
                    if (vel.LengthSquared() > trailMinSpeed)
                    {
                        // Turns the world position into a tile row and a column relative to this
                        // arena's left edge.
                        if (isEmitTile((int)(players[p].pos.Y / TileSet.DEFAULT_TILE_HEIGHT), (int)((players[p].pos.X - arenaPosition) / TileSet.DEFAULT_TILE_WIDTH)))
                        {
                            emitVector.X = players[p].pos.X;
                            emitVector.Y = players[p].pos.Y;
                            trailFx.emit(1, emitVector);
                        }
                    }

                    // Dying players neither deal or take weapon hits, nor break cracks or pick up
                    // items.
                    if (!players[p].isDying())
                    {
                        for (int e = 0; e < enemies.Length; e++)
                        {
                            //collision with weapons; enemies getting hurt
                            if (enemies[e].isCollidingWithWeapon(players[p]))
                            {
                                int type = players[p].weapon.getType();
                                if (type == BaseWeapon.FLAME_SWORD)
                                {
                                    // burn and freeze report whether the effect took hold, and the
                                    // player is recorded as its cause only then; ink records no
                                    // cause.
                                    if (enemies[e].burn())
                                    {
                                        enemies[e].setStatusEffectCause(players[p]);
                                    }
                                }
                                else if (type == BaseWeapon.ICE_DAGGER || type == BaseWeapon.ICE_SWORD)
                                {
                                    if (enemies[e].freeze())
                                    {
                                        enemies[e].setStatusEffectCause(players[p]);
                                    }
                                }
                                else if (type == BaseWeapon.SQUID)
                                {
                                    enemies[e].ink();
                                }
                                Vector2 vRel = enemies[e].speedDirection * enemies[e].speed - players[p].speedDirection * players[p].speed;
                                float velRel = vRel.Length() / 2.0f;
                                // Damage grows with weapon power and half the relative speed. With
                                // power 10 and a relative speed of 600, velRel is 300 and the
                                // damage is 0.0067 * 10 * 300 / 300 = 0.067.
                                float damage = 0.0067f * players[p].weapon.getPower() * velRel / 300.0f;
                                bool killed = enemies[e].takeDamage(damage);
                                if (killed)
                                {
                                    players[p].incrementKillCount();
                                    if (enemies[e].enemyType == BaseEnemy.BARON)
                                    {
                                        players[p].setKilledTheBaron();
                                    }
                                }
                                // A slow attacker loses its brandished state after a hit, while a
                                // fast one keeps it and can hit again.
                                if (players[p].speed < 175.0f)
                                {
                                    players[p].weaponBrandished = false;
                                }

                                if (damageSfxTimerEnemy == 0)
                                {
                                    
                                    if (enemies[e].enemyType == BaseEnemy.BARON)
                                    {
                                        if (((EnemyBaron)enemies[e]).isRunningAway)
                                        {
                                            SoundManager.getInstance().playSoundEffect("damage_enemy");
                                        }
                                    }
                                    else
                                    {
                                        SoundManager.getInstance().playSoundEffect("damage_enemy");
                                    }
                                    // The cooldown restarts even when a boss that is not running
                                    // away plays no sound.
                                    damageSfxTimerEnemy = 30;
                                }
                            }

                            //collision with enemy hurting player
                            if (players[p].isCollidingWithWeapon(enemies[e]))
                            {
                                int type = enemies[e].weapon.getType();
                                if (type == BaseWeapon.FLAME_SWORD)
                                {
                                    players[p].burn();
                                }
                                else if (type == BaseWeapon.ICE_DAGGER || type == BaseWeapon.ICE_SWORD)
                                {
                                    players[p].freeze();
                                }
                                else if (type == BaseWeapon.SQUID)
                                {
                                    players[p].ink();
                                }
                                Vector2 vRel = players[p].speedDirection * players[p].speed -  enemies[e].speedDirection * enemies[e].speed;
                                float velRel = vRel.Length()/2.0f;
                                // Uses a factor of 0.00125 instead of 0.0067, so with power 10 and
                                // a relative speed of 600 a player takes 0.0125.
                                float damage = 0.00125f * enemies[e].weapon.getPower() * velRel / 300.0f;
                                players[p].takeDamage(damage);
                                // The enemy's weapon is always lowered after a hit on a player,
                                // whatever its speed.
                                enemies[e].weaponBrandished = false;

                                if (damageSfxTimerHero == 0)
                                {
                                    SoundManager.getInstance().playSoundEffect("damage_hero");
                                    damageSfxTimerHero = 30;
                                }
                            }
                        }

                        //check collisions with cracked boulders
                        for (int m = 0; m < maps.Length; m++)
                        {
                            if (maps[m].cracks != null)
                            {
                                for (int c = 0; c < maps[m].cracks.Length; c++)
                                {
                                    // Returns the direction of contact, and Vector2.Zero when
                                    // there is no contact; releaseItem receives that direction.
                                    Vector2 dir = players[p].isColliding(maps[m].cracks[c],arenaPosition);
                                    if (!Vector2.Zero.Equals(dir))
                                    {
                                        maps[m].cracks[c].releaseItem(dir, arenaPosition);
                                    }
                                }
                            }
                        }

                        //check collision with permanent items
                        for (int i = 0; i < items.Length; i++)
                        {
                            if (!items[i].growing && players[p].isCollidingWithItem(items[i]))
                            {
                                if (items[i].isWeaponType())
                                {
                                    // A weapon pickup is consumed only if addWeapon accepts it.
                                    // Health and speed pickups, and any other non-weapon type, are
                                    // always consumed.
                                    bool success = players[p].addWeapon(items[i].getWeaponType());
                                    if (success)
                                    {
                                        items[i].pickUp();
                                    }
                                }
                                else
                                {
                                    switch (items[i].itemType)
                                    {
                                        case ItemBlob.HEALTH:
                                            players[p].addHealth(0.25f);
                                            break;
                                        case ItemBlob.SPEED:
                                            players[p].speedUp();
                                            break;
                                    }
                                    items[i].pickUp();
                                }
                            }
                        }

                    }
                }
                
            }

            #endregion

            //update the effects
            trailFx.update(elapsedTime);

            //update the enemies
            for (int e = 0; e < enemies.Length; e++)
            {
                // Enemies are told to hold still while a dialog is on or while any player is
                // leaping; this also runs for enemies not in use.
                enemies[e].update(elapsedTime,isDialogOn()?true:isLeaping,players,enemies);
                if (enemies[e].inUse && !enemies[e].isDying())
                {
                    Vector2 vel = enemies[e].getVel();
                    if (vel.LengthSquared() > trailMinSpeed)
                    {
                        if (isEmitTile((int)(enemies[e].pos.Y / TileSet.DEFAULT_TILE_HEIGHT), (int)((enemies[e].pos.X - arenaPosition) / TileSet.DEFAULT_TILE_WIDTH)))
                        {
                            emitVector.X = enemies[e].pos.X;
                            emitVector.Y = enemies[e].pos.Y;
                            trailFx.emit(1, emitVector);
                        }
                    }
                }
            }
            
            //now do items
            for (int i = 0; i < items.Length; i++)
            {
                // Growing items skip tile collision but are still updated.
                if (!items[i].growing)
                {
                    collideWithTiles(items[i], elapsedTime);
                }
                items[i].update(elapsedTime, arenaPosition);
            }

            //update the maps
            for (int m = 0; m < maps.Length; m++)
            {
                maps[m].Update(elapsedTime);
            }

            //update the dialogs
            initialConversation.update(elapsedTime, characterUsage, players, input);
            finalConversation.update(elapsedTime, characterUsage, players, input);
        }

        /// <summary>
        /// Reports whether any player or enemy overlaps another entity or a collidable tile.
        /// </summary>
        protected bool isAnyCollision(BasePlayerCharacter[] players)
        {
            return isAnyEntityEntityCollision(players) || isAnyEntityTileCollision(players);
        }

        /// <summary>
        /// Enemy pairs are only tested inside the loop over players, so with no in-use, non-leaping
        /// player this returns false without checking enemies against each other.
        /// </summary>
        protected bool isAnyEntityEntityCollision(BasePlayerCharacter[] players)
        {
            for (int p = 0; p < players.Length; p++)
            {
                if (players[p].inUse && !players[p].isLeaping())
                {
                    for (int p2 = p + 1; p2 < players.Length; p2++)
                    {
                        if (players[p2].inUse && !players[p2].isLeaping() && players[p].isColliding(players[p2]))
                        { return true; }
                    }
                    for (int e = 0; e < enemies.Length; e++)
                    {
                        if (enemies[e].inUse && !enemies[e].isDying() && enemies[e].readyToCollide && players[p].isColliding(enemies[e]))
                        { return true; }
                        for (int e2 = e + 1; e2 < enemies.Length; e2++)
                        {
                            if (enemies[e2].inUse && !enemies[e2].isDying() && enemies[e].readyToCollide && enemies[e].isColliding(enemies[e2]))
                            { return true; }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gathers the nearby tiles of every collidable map for each player not leaping and each
        /// ready enemy, and stops at the first intersection.
        /// </summary>
        protected bool isAnyEntityTileCollision(BasePlayerCharacter[] players)
        {
            for (int p = 0; p < players.Length; p++)
            {
                if (players[p].inUse && !players[p].isLeaping())
                {
                    List<Rectangle> rects = new List<Rectangle>();
                    for (int m = 0; m < maps.Length; m++)
                    {
                        if (maps[m].collidable)
                        {
                            maps[m].getNearbyTiles(players[p],arenaPosition,rects);
                        }
                    }
                    if (players[p].isIntersectingAnything(rects))
                    { return true; }
                }
            }
            for (int e = 0; e < enemies.Length; e++)
            {
                if (enemies[e].inUse && !enemies[e].isDying() && enemies[e].readyToCollide)
                {
                    List<Rectangle> rects = new List<Rectangle>();
                    for (int m = 0; m < maps.Length; m++)
                    {
                        if (maps[m].collidable)
                        {
                            maps[m].getNearbyTiles(enemies[e],arenaPosition,rects);
                        }
                    }
                    if (enemies[e].isIntersectingAnything(rects))
                    { return true; }
                }
            }
            return false;
        }
        
        public bool isDialogOn()
        {
            return initialConversation.isActive() || finalConversation.isActive();
        }

        /// <summary>
        /// Converts the player's exit tile to the world position of its centre, using the tile size
        /// of maps[0].
        /// </summary>
        public Vector2 getExit(int playerIndex)
        {
            int width = maps[0].set.sprite.width;
            int height = maps[0].set.sprite.height;
            return new Vector2(arenaPosition+exits[playerIndex].col * width + width/2,
                               exits[playerIndex].row * height + height/2);
        }

        /// <summary>
        /// Same conversion as getExit, applied to the entrance chosen by setLocations.
        /// </summary>
        public Vector2 getEntrance(int playerIndex)
        {
            int width = maps[0].set.sprite.width;
            int height = maps[0].set.sprite.height;
            return new Vector2(arenaPosition + entrances[playerIndex].col * width + width/2,
                               entrances[playerIndex].row * height + height/2);
        }

        /// <summary>
        /// Meant to be called twice per frame. With background true it draws the background maps,
        /// then the trail and enemies. With false it draws the other maps, then items, map effects
        /// and the conversation text.
        /// </summary>
        public void Draw(SpriteBatch batch, Camera cam, bool background)
        {
            for (int z = 0; z < maps.Length; z++)
            {
                if (maps[z].isBackground == background)
                {
                    maps[z].Draw(batch, cam,arenaPosition);
                }
            }
            if (background)
            {
                trailFx.Draw(batch, cam);
                drawEnemies(batch, cam);
            }
            else
            {
                drawItems(batch, cam);
                for (int z = 0; z < maps.Length; z++)
                {
                    maps[z].DrawEffects(batch, cam, arenaPosition);
                }

                initialConversation.Draw(batch, Main.allAccessFont);
                finalConversation.Draw(batch, Main.allAccessFont);
            }
        }

        public virtual void drawEnemies(SpriteBatch batch, Camera cam)
        {
            // Draws in reverse order, so in a final arena the boss in the last slot is drawn
            // first.
            for (int i = enemies.Length - 1; i >= 0; i--)
            {
                enemies[i].Draw(batch, cam);
            }
        }

        public void drawItems(SpriteBatch batch, Camera cam)
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].Draw(batch, cam);
            }
        }

        #region collisions
        //collide gameguy with its tile matrix
        public bool collideWithTiles(CollidableGameEntity guy, float elapsedTime)
        {
            if (!guy.inUse)
            {
                return false;
            }
            bool haveIBounced = false;
            List<Rectangle> rects = new List<Rectangle>();
            for (int m = 0; m < maps.Length; m++)
            {
                if (maps[m].collidable)
                {
                    maps[m].getNearbyTiles(guy, arenaPosition, rects);
                }
            }
            // Called for any entity in use before the readiness check, so it runs even for
            // entities not yet ready to collide.
            guy.checkIntersectingTiles(rects);
            if (guy.readyToCollide)
            {
                if (rects.Count > 0)
                {   //no point in checking if there are no tiles
                    if (guy.pos.X != guy.prevPos.X || guy.pos.Y != guy.prevPos.Y)
                    {
                        bool bounced = IntersectionCalculator.stepAll(guy, rects.ToArray());
                        if (bounced)
                        {
                            if (guy.isPlayableCharacter)
                            {
                                BasePlayerCharacter player = (BasePlayerCharacter)guy;
                                VibrationManager.getInstance().vibrate(player.playerIndex);
                            }
                            // Maps the position across the arena to a stereo balance from -1 to 1:
                            // the left edge gives -1, the middle 0 and the right edge 1. A zero
                            // arena width gives NaN, which is centred, or an infinity, which is
                            // clamped.
                            float balance = 2.0f * (guy.pos.X - arenaPosition) / Track.getArenaWidth() - 1.0f;
                            if (float.IsNaN(balance)) { balance = 0.0f; }
                            else if (balance < -1.0f) { balance = -1.0f; }
                            else if (balance > 1.0f) { balance = 1.0f; }
                            SoundManager.getInstance().playSoundEffect("bounce_1", balance);
                            haveIBounced = true;
                        }
                    }
                }
                switch (arenaType)
                {
                    case CASTLE:
                        // An arena of type CASTLE must be a CastleArena or this cast throws.
                        // isOnCarpet takes column then row, the reverse of isEmitTile. Off the
                        // carpet the friction modifier is not written here.
                        if (((CastleArena)this).isOnCarpet((int)((guy.pos.X - arenaPosition) / TileSet.DEFAULT_TILE_WIDTH), (int)(guy.pos.Y / TileSet.DEFAULT_TILE_HEIGHT)))
                        {
                            guy.frictionModifier = 1.33f;
                        }
                        break;
                    case NATURE:
                        guy.frictionModifier = 1.05f;
                        break;
                    default:
                        guy.frictionModifier = 1.0f;
                        break;
                }
            }
            return haveIBounced;
        }
        
        
        /// <summary>
        /// Resets the sound cooldowns, enemies and items; the conversations and the positions set
        /// by setLocations are left as they are.
        /// </summary>
        public void reset()
        {
            damageSfxTimerHero = 0;
            damageSfxTimerEnemy = 0;
            for (int e = 0; e < enemies.Length; e++)
            {
                enemies[e].reset();
            }
            for (int i = 0; i < items.Length; i++)
            {
                items[i].reset();
            }
        }

        /// <summary>
        /// Only maps that have a shadow map are rendered.
        /// </summary>
        public void renderShadows(SpriteBatch batch, GraphicsDeviceManager graphics)
        {
            for (int m = 0; m < maps.Length; m++)
            {
                if (maps[m].shadowMap != null)
                {
                    maps[m].RenderShadows(batch, graphics.GraphicsDevice);
                }
            }
        }
        
        #endregion
    }
}
