/*
 * Tracks an entity's energy as a value type: the constructor starts it full, AddEnergy keeps it
 * within zero and maxEnergy, and ApplyDefault refills it. Equality and hashing cover current
 * energy plus both recovery settings.
 */
using System;
using com.lordazo.DRAROLOR.CES.Entities;
using com.lordazo.DRAROLOR.CES.Attributes;

namespace com.lordazo.DRAROLOR.CES.Components
{
    public struct EnergyComponent : IDefaultValueComponent
    {
        public const string PROP_ENERGY = "energy";
        public const string PROP_ENERGY_RECOVERY_DELAY = "energyRecoveryDelay";
        public const string PROP_ENERGY_RECOVERY_AMOUNT = "energyRecoveryAmount";

        public float maxEnergy;
        public int countEnergy;
        public float energyRecoveryDelay;
        public float energyRecoveryAmount;

        public float energy;
        public float timeSinceLastRecovery;

        /// <summary>
        /// The starting energy also becomes maxEnergy, so a new component is full; countEnergy is
        /// fixed at 10 and the recovery timer starts at zero.
        /// </summary>
        public EnergyComponent(float pEnergy, float pRecoveryDelay, float pRecoveryAmount)
        {
            energy = pEnergy;
            energyRecoveryDelay = pRecoveryDelay;
            energyRecoveryAmount = pRecoveryAmount;
            maxEnergy = pEnergy;
            timeSinceLastRecovery = 0.0f;
            countEnergy = 10;
        }

        /// <summary>
        /// Adds amount, where a negative value drains, then clamps to 0..maxEnergy; with energy 8
        /// and max 10, AddEnergy(5) gives 10 and AddEnergy(-20) gives 0.
        /// </summary>
        public void AddEnergy(float amount)
        {
            energy += amount;

            if (energy > maxEnergy)
            {
                energy = maxEnergy;
            }
            else if (energy < 0)
            {
                energy = 0;
            }
        }

        /// <summary>
        /// Compares current energy and both recovery settings; maxEnergy, countEnergy and
        /// timeSinceLastRecovery are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            EnergyComponent other = (EnergyComponent)obj;
            if (other.energy != energy ||
                other.energyRecoveryDelay != energyRecoveryDelay ||
                other.energyRecoveryAmount != energyRecoveryAmount)
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            // Sums the hashes of the three fields Equals compares, so equal components hash alike.
            return (energy.GetHashCode() + energyRecoveryDelay.GetHashCode() + energyRecoveryAmount.GetHashCode()).GetHashCode();
        }

        /// <summary>
        /// Refills energy to maxEnergy; entityIndex is not used.
        /// </summary>
        public void ApplyDefault(int entityIndex = -1)
        {
            energy = maxEnergy;
        }

        public override string ToString()
        {
            return "energy: " + energy + "/" + maxEnergy + " recoveryTime: " + energyRecoveryDelay + " recoveryAmount: " + energyRecoveryAmount;
        }

        /// <summary>
        /// Energy as a 0–100 share of maxEnergy, e.g. 25 of 50 gives 50; float division by a zero
        /// maxEnergy yields infinity or NaN.
        /// </summary>
        public float Percent
        {
            get
            {
                return energy / maxEnergy * 100;
            }
        }

        public bool IsFull
        {
            get
            {
                return energy >= maxEnergy;
            }
        }

        public static bool operator ==(EnergyComponent c1, EnergyComponent c2)
        {
            return c1.Equals(c2);
        }

        public static bool operator !=(EnergyComponent c1, EnergyComponent c2)
        {
            return !c1.Equals(c2);
        }
    }
}
