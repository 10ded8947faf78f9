/*
 * Builds, moves, poses and draws randomly chosen NPCs that walk along curves. StaticInit must run
 * first: it fills one shared packet per NPC type with a model, a per-bone animation set and a
 * diffuse texture, and every mesh part is given the shared cartoon effect. Each instance keeps
 * only its type, curve index and pose. Update advances the animation and the curve position and
 * turns the NPC to face a point just ahead. Draw then rebuilds the model's bone chain from that
 * pose and renders it, and DrawShadow reuses the world matrix and bone transforms left by the last
 * Draw.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using PhantasmLib;

namespace A_Dalrilin_Game
{
    class NPC_Character
    {
        /// <summary>
        /// Index into the static packets array; it picks which shared model, animation set and
        /// texture this NPC uses.
        /// </summary>
        NPC NPC_Type;
        StaticModelAnimator animator;
        /// <summary>
        /// Per-bone Euler angles in degrees, one entry per bone; Draw converts them to radians.
        /// </summary>
        Vector3[] RotationValues;
        Vector3[] TranslationValues;
        /// <summary>
        /// Index into this NPC's animation set; it also selects the movement speed used in Update.
        /// </summary>
        int currentAnimation;

        // Curve Constants
        int NumBones;
        /// <summary>
        /// Curve handed to Curve_Manager for every position lookup.
        /// </summary>
        int curveIndex;
        /// <summary>
        /// Distance along the curve, advanced each Update by the current animation's movement
        /// speed.
        /// </summary>
        float curvePosition; // Entity position over curve (increased by animation)
        /// <summary>
        /// Two ticks of movement beyond curvePosition; RotateToFace aims the model at the curve
        /// point found here.
        /// </summary>
        float destCurvePosition; // A couple ticks into the future to rotate to face
        /// <summary>
        /// Selects the forward branch of Update; the constructor sets it to true.
        /// </summary>
        bool movePosition = true;

        Vector3 Position;
        Matrix RootY_Rotation;
        /// <summary>
        /// Set in Draw and read again by DrawShadow, so the shadow pass gets the placement from the
        /// last Draw call.
        /// </summary>
        Matrix world;  // world matrix 
        /// <summary>
        /// Absolute bone matrices, refreshed in Draw after the bone transforms change and read by
        /// both draw paths.
        /// </summary>
        Matrix[] transforms; 

        // Static Stuff
        static Effect reliefEff;
        static Random rand;
        /// <summary>
        /// One entry per NPC type, indexed by the enum value cast to int; the four types must map
        /// into 0..3.
        /// </summary>
        static NPCPacket[] packets;
        static BoundingFrustum BF;
        static Matrix VIEW, PROJECTION;
        // Shadow Map Variables
        static Texture2D[] shadowMap;
        static Matrix[] lightViewProjection;

        /// <summary>
        /// Must run before any NPC_Character is built, because the constructor reads packets and
        /// rand.
        /// </summary>
        public static void StaticInit(ContentManager CONTENT,ref Matrix Projection)
        {
            PROJECTION = Projection;
            reliefEff = Asset_Handler.cartoonEffect;
            
            // Setup Packet Structs, load Model, then Animator
            packets = new NPCPacket[4];
            
            packets[(int)NPC.MERCHANT1]._model = CONTENT.Load<Model>(@".\Characters\Models\npc_01merchant");
            // The model's own effects are swapped for the shared cartoon effect, so Draw and
            // DrawShadow only need to set parameters on one object.
            for (int i = 0; i < packets[(int)NPC.MERCHANT1]._model.Meshes.Count; i++)
            {
                for (int j = 0; j < packets[(int)NPC.MERCHANT1]._model.Meshes[i].MeshParts.Count; j++)
                {
                    packets[(int)NPC.MERCHANT1]._model.Meshes[i].MeshParts[j].Effect = reliefEff;
                }
            }
            // The bone count sizes the animation data, and each instance's pose arrays are sized
            // from it too.
            packets[(int)NPC.MERCHANT1].NumBones = packets[(int)NPC.MERCHANT1]._model.Bones.Count;
            packets[(int)NPC.MERCHANT1].Animations = new RigidBodyAnimations(packets[(int)NPC.MERCHANT1].NumBones, @".\Content\Characters\Animations\npc_01merchant.txt");
            packets[(int)NPC.MERCHANT1]._texture_d = CONTENT.Load<Texture2D>(@".\Characters\Textures\npc_01merchant_d");

            packets[(int)NPC.MERCHANT2]._model = CONTENT.Load<Model>(@".\Characters\Models\npc_02merchant");
            for (int i = 0; i < packets[(int)NPC.MERCHANT2]._model.Meshes.Count; i++)
            {
                for (int j = 0; j < packets[(int)NPC.MERCHANT2]._model.Meshes[i].MeshParts.Count; j++)
                {
                    packets[(int)NPC.MERCHANT2]._model.Meshes[i].MeshParts[j].Effect = reliefEff;
                }
            }
            packets[(int)NPC.MERCHANT2].NumBones = packets[(int)NPC.MERCHANT2]._model.Bones.Count;
            packets[(int)NPC.MERCHANT2].Animations = new RigidBodyAnimations(packets[(int)NPC.MERCHANT2].NumBones, @".\Content\Characters\Animations\npc_02merchant.txt");
            packets[(int)NPC.MERCHANT2]._texture_d = CONTENT.Load<Texture2D>(@".\Characters\Textures\npc_02merchant_d");

            packets[(int)NPC.VILLAGER1]._model = CONTENT.Load<Model>(@".\Characters\Models\npc_01villager");
            for (int i = 0; i < packets[(int)NPC.VILLAGER1]._model.Meshes.Count; i++)
            {
                for (int j = 0; j < packets[(int)NPC.VILLAGER1]._model.Meshes[i].MeshParts.Count; j++)
                {
                    packets[(int)NPC.VILLAGER1]._model.Meshes[i].MeshParts[j].Effect = reliefEff;
                }
            }
            packets[(int)NPC.VILLAGER1].NumBones = packets[(int)NPC.VILLAGER1]._model.Bones.Count;
            packets[(int)NPC.VILLAGER1].Animations = new RigidBodyAnimations(packets[(int)NPC.VILLAGER1].NumBones, @".\Content\Characters\Animations\npc_01villager.txt");
            packets[(int)NPC.VILLAGER1]._texture_d = CONTENT.Load<Texture2D>(@".\Characters\Textures\npc_01villager_d");

            packets[(int)NPC.VILLAGER2]._model = CONTENT.Load<Model>(@".\Characters\Models\npc_02villager");
            for (int i = 0; i < packets[(int)NPC.VILLAGER2]._model.Meshes.Count; i++)
            {
                for (int j = 0; j < packets[(int)NPC.VILLAGER2]._model.Meshes[i].MeshParts.Count; j++)
                {
                    packets[(int)NPC.VILLAGER2]._model.Meshes[i].MeshParts[j].Effect = reliefEff; 
                }
            }
            packets[(int)NPC.VILLAGER2].NumBones = packets[(int)NPC.VILLAGER2]._model.Bones.Count;
            packets[(int)NPC.VILLAGER2].Animations = new RigidBodyAnimations(packets[(int)NPC.VILLAGER2].NumBones, @".\Content\Characters\Animations\npc_02villager.txt");
            packets[(int)NPC.VILLAGER2]._texture_d = CONTENT.Load<Texture2D>(@".\Characters\Textures\npc_02villager_d");

            rand = new Random();
            // The generator used for type and animation choices is reseeded with a draw in 0..999
            // from a first generator.
            rand = new Random(rand.Next(1000));
        }
        /// <summary>
        /// Only PROJECTION changes here; the culling frustum is rebuilt from it on the next
        /// StaticUpdate.
        /// </summary>
        public static void setProjection(ref Matrix projection)
        {
            PROJECTION = projection;
        }
        /// <summary>
        /// index is the curve to walk, and the NPC starts at position 0 on that curve.
        /// </summary>
        public NPC_Character(int index)
        {
            // Choose random character type
            NPC_Type = getRandomType();
            NumBones = packets[(int)NPC_Type].NumBones;
            animator = new StaticModelAnimator(NumBones);
            RotationValues = new Vector3[NumBones];
            TranslationValues = new Vector3[NumBones];
            // Every bone starts at zero rotation and zero offset until the first Update copies the
            // animator's values in.
            for (int i = 0; i < NumBones; i++)
            {
                RotationValues[i] = Vector3.Zero;
                TranslationValues[i] = Vector3.Zero;
            }
            startRandomAnimation();

            curveIndex = index;
            curvePosition = 0f;
            destCurvePosition = 0;
            Position = Curve_Manager.EvaluateCurve(curveIndex, curvePosition);
            RootY_Rotation = Matrix.Identity;
            transforms = new Matrix[NumBones];
            // Fills transforms with the model's current absolute bone matrices so they are valid
            // before the first Draw.
            packets[(int)NPC_Type]._model.CopyAbsoluteBoneTransformsTo(transforms);
            movePosition = true;
       }
        /// <summary>
        /// Builds an axis-aligned box by scanning the raw vertex bytes of every part of the mesh.
        /// </summary>
        static BoundingBox GetmeshBB(ModelMesh mesh)
        {
            Vector3 meshMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            Vector3 meshMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);

            foreach (ModelMeshPart part in mesh.MeshParts)
            {
                // Reads stride times NumVertices bytes from the start of each part's buffer.
                int stride = part.VertexBuffer.VertexDeclaration.VertexStride;
                int vertCount = part.NumVertices;

                byte[] vertexData = new byte[stride * vertCount];
                part.VertexBuffer.GetData<byte>(vertexData);

                // Steps one vertex at a time and takes only the first 12 bytes of each as an x, y,
                // z float position; the other vertex fields are skipped.
                for (int i = 0; i < vertexData.Length; i += stride)
                {
                    // Only pos
                    float x = BitConverter.ToSingle(vertexData, i);
                    float y = BitConverter.ToSingle(vertexData, i + 4);
                    float z = BitConverter.ToSingle(vertexData, i + 8);
                    
                    if(x < meshMin.X)
                        meshMin.X = x;
                    if(x > meshMax.X)
                        meshMax.X = x;

                    if(y < meshMin.Y)
                        meshMin.Y = y;
                    if(y > meshMax.Y)
                        meshMax.Y = y;

                    if(z < meshMin.Z)
                        meshMin.Z = z;
                    if(z > meshMax.Z)
                        meshMax.Z = z;

                    

                }
            }
            // With no mesh parts the box stays inverted, with the minimum at float.MaxValue and
            // the maximum at float.MinValue.
            return new BoundingBox(meshMin, meshMax);
        }
        NPC getRandomType()
        {
            // Next(4) yields 0 to 3, so each type has a one-in-four chance; default only catches
            // values outside that range.
            switch (rand.Next(4))
            {
                case 0:
                    return NPC.MERCHANT1;
                case 1:
                    return NPC.MERCHANT2;
                case 2:
                    return NPC.VILLAGER1;
                case 3:
                    return NPC.VILLAGER2;
                default :
                    return NPC.VILLAGER1;
            }
        }

        void startRandomAnimation()
        {
            // Any animation in the type's set can be chosen, including the one that just ended.
            currentAnimation = rand.Next(packets[(int)NPC_Type].Animations.getNumberAnimations());
            animator.startAnimation(packets[(int)NPC_Type].Animations.getAnimation(currentAnimation));
            animator.resetAnimation();
        }
        // Static Update, keep camera view up to date
        public static void StaticUpdate(Matrix View)
        {
            VIEW = View;
            // The frustum combines the latest view with the stored projection, so it goes stale if
            // setProjection is called without a later StaticUpdate.
            BF = new BoundingFrustum(VIEW * PROJECTION);
        }
        public void Update()
        {
            // update animation
            animator.update();  
            // When the animator flags that the clip has ended, a new random clip starts; the speed
            // read below then comes from that new clip.
            if (animator.AnimEndFlag[0] == true)
            {//Change random character animation
                startRandomAnimation();
            }
            float speed = packets[(int)NPC_Type].Animations.getMovementSpeed(currentAnimation);
            
            // Move along curve
            if(movePosition)
            {
                // Example with speed 0.5 and curve length 10: from 9.0 the position becomes 9.5
                // and is evaluated, and the look-ahead becomes 10.5, which is past the end and so
                // wraps to 1.0.
                curvePosition += speed;
                if (Curve_Manager.MaxPosition(curveIndex) > curvePosition)
                {
                    Position = Curve_Manager.EvaluateCurve(curveIndex, curvePosition);
                }
                else
                {
                    // Past the end the position wraps to 0, but Position keeps its previous point
                    // until the next tick evaluates the curve again.
                    curvePosition = 0;
                }
                destCurvePosition = curvePosition + (speed * 2f);
                if (Curve_Manager.MaxPosition(curveIndex) < destCurvePosition)
                {
                    // A look-ahead past the end wraps to two ticks from the start, so the NPC
                    // turns toward the start before it jumps there.
                    destCurvePosition = speed * 2;
                }
            }
            else
            {
                // Backward branch: it mirrors the forward one with the speed subtracted, and
                // leaving the curve's range clears movePosition.
                curvePosition -= speed;
                if (Curve_Manager.MaxPosition(curveIndex) > curvePosition)
                {
                    Position = Curve_Manager.EvaluateCurve(curveIndex, curvePosition);
                }
                else
                {
                    movePosition = false;
                }
                destCurvePosition = curvePosition - (speed * 2f);
                if (Curve_Manager.MaxPosition(curveIndex) < destCurvePosition)
                {
                    destCurvePosition = -speed * 2;
                }
            }

            // The facing is computed after the move, so it uses this tick's Position and
            // look-ahead point.
            RootY_Rotation = RotateToFace();
            // The arrays are replaced with the animator's own arrays rather than copied value by
            // value.
            RotationValues = animator.getRotValues();
            TranslationValues = animator.getTransValues();
        }
        // Copy Target/Matrix Pointers into acceptable place
        public static void ShadowParams(Texture2D[]  inshadowMap, Matrix[] inlightViewProjection)
        {
            // Arrays are reference types, so later changes the caller makes to these arrays are
            // seen here.
            shadowMap = inshadowMap;
            lightViewProjection = inlightViewProjection;
        }
        // Draw function for Shadow maps
        public void DrawShadow(int lightViewProjectionIndex)
        {
            // Draws into the shadow map with the light's view-projection, chosen by index from the
            // arrays given to ShadowParams.
            reliefEff.CurrentTechnique = reliefEff.Techniques["CreateShadowMap"];

            reliefEff.Parameters["LightViewProj"].SetValue(lightViewProjection[lightViewProjectionIndex]);

            foreach (ModelMesh mesh in packets[(int)NPC_Type]._model.Meshes)
            {
                // Meshes whose names contain "wv_" are left out of the shadow map but are still
                // drawn by Draw.
                if(!mesh.Name.Contains("wv_"))
                {
                    reliefEff.Parameters["World"].SetValue(transforms[mesh.ParentBone.Index] * world);
                    mesh.Draw();
                }
            }
        }
        // Standard draw function
        public void Draw()
        {
            // Rotates the model in place first, then moves it to its curve position.
            world = RootY_Rotation * Matrix.CreateTranslation(Position);

            // animate the model
        for (int i = 0; i < NumBones; i++)
        {
            Vector3 NewRot = RotationValues[i];
            NewRot.X = MathHelper.ToRadians(NewRot.X);
            NewRot.Y = MathHelper.ToRadians(NewRot.Y);
            NewRot.Z = MathHelper.ToRadians(NewRot.Z);

            Matrix rot = Matrix.CreateRotationX(NewRot.X) * 
                Matrix.CreateRotationY(NewRot.Y) * 
                Matrix.CreateRotationZ(NewRot.Z);

            // Each bone's local matrix is the animated rotation (X, then Y, then Z), then the
            // animated offset, then the bone's initial transform. Copying absolute transforms
            // afterwards chains every bone through its parents.
            packets[(int)NPC_Type]._model.Bones[i].Transform = rot * 
                Matrix.CreateTranslation(TranslationValues[i]) *
                packets[(int)NPC_Type].Animations.getInitialBoneTransform(i);
        }

        // Get bone transforms
        packets[(int)NPC_Type]._model.CopyAbsoluteBoneTransformsTo(transforms);
            
        // Relief Mapping
        reliefEff.CurrentTechnique = reliefEff.Techniques["DirectionalLight"];
        // Lighting values come from the global graphics settings, and only the ambient's X
        // component is used as a single scalar.
        reliefEff.Parameters["lightEnable"].SetValue(true);
        reliefEff.Parameters["amb"].SetValue(Graphics_Settings.Ambient.X);
        reliefEff.Parameters["enableTextureScroll"].SetValue(false);
        reliefEff.Parameters["lightDir1"].SetValue(Graphics_Settings.LightDir);
        reliefEff.Parameters["lightColor1"].SetValue(new Vector4(Graphics_Settings.LightColor, 1));
        reliefEff.Parameters["Texture"].SetValue(packets[(int)NPC_Type]._texture_d);

        // Render the skinned mesh.  
        for (int i = 0; i < packets[(int)NPC_Type]._model.Meshes.Count; i++)
        {  
            // Each mesh is placed by its parent bone's absolute matrix and then by the NPC's world
            // matrix.
            reliefEff.Parameters["World"].SetValue(transforms[packets[(int)NPC_Type]._model.Meshes[i].ParentBone.Index] * world);
            packets[(int)NPC_Type]._model.Meshes[i].Draw();
         }
        }
       
        // Rotates the model to face its direction along the curve
        Matrix RotateToFace()
        {
            // The vector points from the look-ahead point back to the NPC.
            Vector3 vecB = Position - Curve_Manager.EvaluateCurve(curveIndex, destCurvePosition);
            // A zero vector, for example when speed is 0 and both points match, keeps the previous
            // facing.
            if (vecB == Vector3.Zero)
            {
                return RootY_Rotation;
            }
            // Up crossed with the back vector gives the sideways axis, so any vertical part of the
            // path is ignored and the model never pitches.
            Vector3 vecC = Vector3.Cross(Vector3.Up, vecB);            
            Vector3.Normalize(ref vecC, out vecC);

            // The side axis crossed with Up gives the normalized horizontal part of the back
            // vector; vecU is then rebuilt to complete an orthonormal basis.
            Vector3 vecN = Vector3.Cross(vecC, Vector3.Up);
            Vector3.Normalize(ref vecN, out vecN);

            Vector3 vecU = Vector3.Cross(vecN, vecC);
            // The rows fill XNA's Right, Up and Backward slots, so the matrix's Forward points
            // toward the look-ahead point.
            Matrix Rotation = new Matrix
                    (vecC.X, vecC.Y, vecC.Z, 0,
                     vecU.X, vecU.Y, vecU.Z, 0,
                     vecN.X, vecN.Y, vecN.Z, 0,
                     0, 0, 0, 1);
            // The half turn about Y is applied in model space before the facing basis, turning the
            // mesh around before it is aligned to the path.
            return Matrix.CreateRotationY(MathHelper.Pi) * Rotation;
        }
    }
}
