/*
 * Wraps the slot machine particle effects: two light groups whose speed is changed together, and
 * three spark groups, one per reel index. InitComponents must run first, because every other
 * method walks the arrays it fills.
 */
using System.Collections.Generic;
using UnityEngine;

public class fcUI_Effect_SlotMachine : fcUI
{
    private ParticleSystem[] _light_particles_1;
    private ParticleSystem[] _light_particles_2;
    private List<ParticleSystem[]> _spark_pariticle_list;

    public override void InitComponents()
    {
        base.InitComponents();
        
        _light_particles_1 = transform.Find("Light/UI_Eff_Slotmachine01").GetComponentsInChildren<ParticleSystem>();
        _light_particles_2 = transform.Find("Light/UI_Eff_Slotmachine02").GetComponentsInChildren<ParticleSystem>();

        _spark_pariticle_list = new List<ParticleSystem[]>();
        // Spark groups come from the first three children of Spark, in order, so index i matches
        // the popup's reel i.
        _spark_pariticle_list.Add(transform.Find("Spark").GetChild(0).GetComponentsInChildren<ParticleSystem>());
        _spark_pariticle_list.Add(transform.Find("Spark").GetChild(1).GetComponentsInChildren<ParticleSystem>());
        _spark_pariticle_list.Add(transform.Find("Spark").GetChild(2).GetComponentsInChildren<ParticleSystem>());
    }

    public void Stop()
    {
        foreach (var particle in _light_particles_1)
        {
            particle.Stop();
        }
        
        foreach (var particle in _light_particles_2)
        {
            particle.Stop();
        }
        
        foreach (var particle in _spark_pariticle_list)
        {
            foreach (var spark in particle)
            {
                spark.Stop();
            }
        }
    }

    /// <summary>
    /// Changes simulation speed for the light groups only; the sparks keep their own speed. The
    /// popup sets 0.5 when it opens and 1.25 once the first reel ends its main roll.
    /// </summary>
    public void SetLightEffectSpeed(float speed)
    {
        foreach (var particle in _light_particles_1)
        {
            var main = particle.main;
            main.simulationSpeed = speed;
        }
        
        foreach (var particle in _light_particles_2)
        {
            var main = particle.main;
            main.simulationSpeed = speed;
        }
    }
    
    public void PlayLightEffect()
    {
        foreach (var particle in _light_particles_1)
        {
            particle.Play();
        }
        
        foreach (var particle in _light_particles_2)
        {
            particle.Play();
        }
    }

    public void PlaySparkEffect(int i)
    {
        // Indexes past the third spark group are ignored.
        if (i >= _spark_pariticle_list.Count)
            return;

        foreach (var particle in _spark_pariticle_list[i])
        {
            particle.Play();
        }
    }
}
