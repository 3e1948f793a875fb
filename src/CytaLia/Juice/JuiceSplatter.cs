/*
 * Spawns bursts of sprite particles. Each Trigger creates Count new root GameObjects at this
 * object's position, each with a random sprite and a PathArc that flies it up and sideways along a
 * parabola and destroys it once it drops below Floor. Bursts fire on Start, on destroy, every
 * TriggerOnInterval seconds, or on a matching JuiceTrigger message.
 */
using System.Collections.Generic;
using UnityEngine;

using CytaLia.Extensions;

namespace CytaLia.Juice
{

    public class JuiceSplatter : MonoBehaviour
    {

        
        [Tooltip( "Set of sprites to randomly draw each splat from" )]
        public List<Sprite> Sprites;
        
        public int Count = 5;
        

        [Header( "When to Trigger" )]
        [Tooltip( "When true, splatter on start" )]
        public bool TriggerOnStart = false;
        [Tooltip( "When true, splatter on destroy" )]
        public bool TriggerOnDestroy = true;
        [Tooltip( "Repeatedly splatter on this time interval; 0 = off" )]
        public float TriggerOnInterval = 0f;

        [Tooltip( "If set, splatter when 'JuiceTrigger' message received matching this string; allows you to trigger from scripts" )]
        public string TriggerOnMessage = "";

        [Header( "Flight Parameters" )]
        [Tooltip( "How far above spawn the particle flies, must be positive" )]
        public float AvgHeight = 1f;
        [Tooltip( "Randomy adds from -Variance to +Variance to Height" )]
        public float HeightVariance = 0.3f;
        [Tooltip( "Height at which the particle stops, must be negative" )]
        public float Floor = -0.6f;
        [Tooltip( "X Velocity of each splat set randomly from -XVel to +XVel" )]
        public float XVel = 2f;
        [Tooltip( "Duration for the arc from start to height and back; fall to floor not included" )]
        public float FlightTime = 0.35f;



        private float lastTriggerTime;


        void Start()
        {
            // Offsetting by half the interval makes the first interval burst come half an interval
            // after Start: with 2 s, bursts fire at 1 s, 3 s, 5 s.
            lastTriggerTime = Time.time - 0.5f*TriggerOnInterval;
            
            if( TriggerOnStart )
                Trigger();
        }

        void OnDestroy()
        {
            if( TriggerOnDestroy )
                Trigger();
        }

        /// <summary>
        /// Can trigger the juice FX from another script using SendMessage()
        /// Pass it the name of this FX.
        /// </summary>
        void JuiceTrigger( string fxName )
        {
            // With TriggerOnMessage empty, no message name starts a burst; otherwise the name must
            // match exactly.
            if( TriggerOnMessage != "" && TriggerOnMessage == fxName )
                Trigger();
        }

        void Update()
        {
            if( TriggerOnInterval <= 0f ) return;
            
            if( Time.time - lastTriggerTime >= TriggerOnInterval ) {
                lastTriggerTime = Time.time;
                Trigger();
            }
        }

        private void Trigger()
        {
            for( int i = 0; i < Count; i++ )
                NewSplatter();
        }

        private void NewSplatter()
        {
            GameObject particle = new GameObject( "FXSplatter Particle" );
            particle.transform.position = transform.position;

            SpriteRenderer particleSR = particle.AddComponent<SpriteRenderer>();
            particleSR.sprite = Sprites.DrawFromAtRandom();

            PathArc path = particle.AddComponent<PathArc>();
            // Height is AvgHeight plus a random offset within the variance, clamped to at least
            // 0.05; the defaults 1 ± 0.3 give 0.7 to 1.3.
            path.PeakHeight = Mathf.Max( 0.05f, AvgHeight + Random.Range( -HeightVariance, HeightVariance ) );
            path.Floor = Floor;
            // A random factor in [-1, 1] scales XVel, so each particle drifts left or right at up
            // to XVel.
            path.XVel = Random.Range( -1f, 1f ) * XVel;
            // PathArc reaches the peak at half of UpTime and is back at spawn height at UpTime,
            // then keeps falling until it passes Floor.
            path.UpTime = FlightTime;
        }

 

    }

}
