/*
 * Drives one collectible red ring placed in a stage, using a hitbox and a per-frame state
 * delegate. While idle it checks each player for overlap. On contact it plays a sound, lights the
 * HUD digit, records the ring by its index and switches to a sparkle state. That state removes the
 * object once the sparkle animation nearly ends.
 */
using Freedom_Planet_2_Red_Star_Rings.Patchers;
using UnityEngine;

namespace Freedom_Planet_2_Red_Star_Rings.CustomObjectScripts
{
    class RedStarRing : FPBaseObject
    {
        FPObjectState state;
        FPHitBox hbItem;
        /// <summary>
        /// Selects both the HUD digit child and the obtainedRings entry, so those two must use the
        /// same indexing.
        /// </summary>
        public int redRingIndex;
        GameObject smallSparkle, largeSparkle;

        private void Start()
        {
            hbItem.enabled = true;
            hbItem.visible = true;
            // Edges are offsets from the object's position, giving a box 64 wide and 64 tall
            // centred on it.
            hbItem.left = -32;
            hbItem.top = 32;
            hbItem.right = 32;
            hbItem.bottom = -32;
            state = State_Idle;
            // Children 0 and 1 must exist and be the small and large sparkles, which are only
            // switched on after collection.
            smallSparkle = gameObject.transform.GetChild(0).gameObject;
            largeSparkle = gameObject.transform.GetChild(1).gameObject;
            base.Start();
        }

        private void Update()
        {
            if(gameObject.transform.parent != null)
            {
                // Folds the local offset into the position field once, then zeroes it so later
                // frames add nothing; for example, a parent at (100,50) with an offset of (10,0)
                // gives a position of (110,50).
                position = gameObject.transform.parent.position + gameObject.transform.localPosition;
                gameObject.transform.localPosition = Vector3.zero;
            }
            state?.Invoke();
        }

        void State_Idle()
        {
            FPBaseObject player = null;
            while(FPStage.ForEach(FPPlayer.classID, ref player))
            {
                FPPlayer fpPlayer = (FPPlayer)player; 
                if(FPCollision.CheckOOBB(this, hbItem, player, fpPlayer.hbTouch))
                {
                    FPAudio.PlaySfx(Plugin.redRingAssetBundle.LoadAsset<AudioClip>("obj_redring"));

                    // Change HUD digit color on collision
                    FPHudMasterPatcher.redRingHud.transform.GetChild(redRingIndex).GetComponent<FPHudDigit>().SetDigitValue(1);

                    // Mark ring as collected
                    FPStagePatcher.obtainedRings[redRingIndex] = true;
                    ++FPStagePatcher.acquiredRingsInLife;
                    state = State_Collected;

                    // Change animation to perma sparkle and make spriterenderer invisible
                    smallSparkle.SetActive(true);
                    largeSparkle.SetActive(true);
                    gameObject.GetComponent<SpriteRenderer>().enabled = false;
                }
            }
        }

        void State_Collected()
        {
            // Layer 0's normalized time reaches 0.95 when the current clip is 95% through its
            // first play, so the ring is removed just before the sparkle finishes.
            if (largeSparkle.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.95f)
                FPStage.DestroyStageObject(this);
        }
    }
}
