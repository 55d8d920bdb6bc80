using System;
using System.Collections.Generic;

namespace Galapagos.Solvers.Evolution
{
    /// <summary>
    /// Evolves the populations of a species towards a fitter solution.
    /// </summary>
    public class GP_Solver
    {
        #region Delegates

        public delegate void GenomeSolvedEventHandler(object sender, GP_GenomeSolvedEventArgs e);

        #endregion

        #region Members

        private GP_Species m_species;

        private GP_AbortDelegate m_abort_delegate;
        private GP_FitnessDelegate m_fitness_delegate;
        private GP_SolverSettings m_settings = GP_SolverSettings.Default;

        #endregion

        #region Events

        public event GenomeSolvedEventHandler GenomeSolved;
        private void PopulationGenomeSolved(object sender, GP_GenomeSolvedEventArgs e)
        {
            // With no subscribers the event args are left unassigned and nothing is raised.
            if (GenomeSolved == null) return;            
            // The args are tied to this solver before being re-raised with the solver as sender.
            e.AssignSolver(this); 
            GenomeSolved(this, e);
        }

        #endregion

        #region Constructors

        public GP_Solver()
        {
        }

        #endregion

        #region Properties

        public GP_Species Species
        {
            get { return m_species; }
            set { m_species = value; }
        }

        public GP_SolverSettings Settings
        {
            get { return m_settings; }
            set { m_settings = value; }
        }

        public GP_AbortDelegate AbortDelegate
        {
            get { return m_abort_delegate; }
            set { m_abort_delegate = value; }
        }

        public GP_FitnessDelegate FitnessDelegate
        {
            get { return m_fitness_delegate; }
            set { m_fitness_delegate = value; }
        }

        #endregion

        #region Methods

        public GP_SolverInstruction Evolve()
        {
            return Evolve(0.0);
        }
        public GP_SolverInstruction Evolve(double noise)
        {
            // Basic validity checks.
            if (Species == null) throw new GP_Exception("GP_EvolutionarySolver.Species is a null reference");
            if (Settings == null) throw new GP_Exception("GP_EvolutionarySolver.Settings is a null reference");
            if (FitnessDelegate == null) throw new GP_Exception("GP_EvolutionarySolver.Evolve() cannot be called without a defined Fitness Delegate.");
            if (Settings.GA_Coupling.Count == 0) throw new GP_Exception("GP_EvolutionarySolver.Evolve() cannot be called without any defined coupling types.");
            if (Settings.GA_Coalescence.Count == 0) throw new GP_Exception("GP_EvolutionarySolver.Evolve() cannot be called without any defined coalescence types.");
            // The most recent population is the founder; each call appends one population, so
            // successive calls chain generations.
            GP_Population founder = Species.Populations.MostRecent;
            if (founder == null) throw new GP_Exception("GP_EvolutionarySolver.Evolve() cannot be called without a founder population.");
            if (founder.Count == 0) throw new GP_Exception("GP_EvolutionarySolver.Evolve() cannot be called with an empty founder population.");

            // Create a new generation from the founder population :
            GP_Population new_population = CreateNextGeneration(founder, Settings.GA_InitialSize);

            // If noise has been defined, apply it. 
            if (noise > 0.0)
            {
                // Make certain we stay inside reasonable bounds...
                noise = Math.Min(noise, 1.0);

                // For each genome in the new population, simulate mutation, in order to "kick" the search process out of any local minimums that may have been found :                
                for (int counter = 0; counter < new_population.Count; ++counter)
                {
                    // Get the current genome :
                    GP_Genome genome = new_population[counter];

                    // Allow the genome to be resolved once more :
                    genome.Fitness = double.NaN;
                    // Both fitness fields are reset so the perturbed genome is scored afresh
                    // instead of keeping its pre-noise fitness.
                    genome.FitnessInternal = double.NaN;
                                        
                    // Slightly alter the value of each gene pool :
                    for (int gene = 0; gene < genome.Count; ++gene)
                    {
                        // Get the current gene pool :
                        GP_Gene pool = genome[gene];

                        // Alter the value :                        
                        pool.NormalisedValue += GP_Galapagos.RandomValue(-0.5 * noise, 0.5 * noise);
                    }
                }
            }

            // Check whether the population has a high degree of similarity. If it does, incorporate a significant blob of mutation, which will
            // kick the population out of whatever local minimum it has been drawn to.

            double bio_diversity = new_population.BioDiversity;
            // Bio-diversity below 0.02 is treated as a population converged on one point.
            if (bio_diversity < 0.02)
            {
                // Only odd-indexed genomes are altered, leaving the even ones as they were so the
                // population is not wholly disturbed.
                for(int i = 1; i < new_population.Count; i+=2)
                {
                    // Pick a random gene in every second genome, and mutate it :
                    int index = GP_Galapagos.RandomValue(0, new_population[i].Count);
                    // This shift is one-sided, only ever increasing the normalised value by up to
                    // 0.05.
                    double amount = GP_Galapagos.RandomValue(0.0, 0.05);
                    new_population[i][index].NormalisedValue += amount;
                    new_population[i].AddHistoryRecord("Genome mutated in response to low bio-diversity");
                }
                
            }
            
            // Evaluate the new population's fitness, and harvest the fittest while maintaining some percentage of the original founder population :
            
            new_population.GenomeSolved += PopulationGenomeSolved;
            // The handler is attached only for the scoring call, so solved-genome events are
            // forwarded to GenomeSolved subscribers while fitness is computed, and the population
            // holds no reference to this solver afterwards.
            new_population.ComputeFitness(FitnessDelegate, AbortDelegate, Settings);
            new_population.GenomeSolved -= PopulationGenomeSolved;

            // Harvesting follows scoring because it compares fitness against the founder
            // population, keeping GA_MaintainPercentage of it.
            new_population.HarvestFittest(founder, Settings.GA_MaintainPercentage);
            
            // Add the solution to the species :
            m_species.Populations.Add(new_population);

            // Have the fitnesses stalled ?
            if ( m_species.Populations.Count >= Settings.GA_FruitlessLimit )
            {
                int max_index = m_species.Populations.Count - 1;
                // The window spans GA_FruitlessLimit + 1 populations, so with a limit of 5 and 5
                // populations min_index is -1 and the check is skipped until a sixth exists.
                int min_index = max_index - Settings.GA_FruitlessLimit;
                if (min_index >= 0)
                {
                    double max_fitness_first = m_species.Populations[min_index].MaximumFitness;
                    double max_fitness_last = m_species.Populations[max_index].MaximumFitness;
                    // Stalling is detected by exact equality of the best fitness at both ends of
                    // the window; any change at all, up or down, keeps the search going.
                    if ( max_fitness_last == max_fitness_first )
                        return GP_SolverInstruction.terminate;
                }
            }                        

            // Check whether or not a solution has been found :
            GP_Genome fittest = new_population.FittestGenome;
            // Completion is checked only after the stall test, so a stalled run reports terminate
            // even if its best fitness is good enough.
            if (fittest != null)
            {
                if (Settings.IsFitnessGoodEnough(fittest.Fitness))
                    return GP_SolverInstruction.complete;
            }
            return GP_SolverInstruction.@continue;
        }
        
        private GP_Population CreateNextGeneration(GP_Population founder_population)
        {
            return CreateNextGeneration(founder_population, founder_population.Count);
        }
        /// <summary>
        /// The generation may hold fewer than size genomes, since couples with missing parents or
        /// failed coalescences yield no child.
        /// </summary>
        private GP_Population CreateNextGeneration(GP_Population founder_population,int size)
        {
            // Couple the genomes :
            List<GP_Couple> couples = CreateCouples(founder_population, size);
            
            // Create offspring :
            List<GP_Genome> offspring = CreateOffspring(couples, founder_population);

            // Create the new population :
            GP_Population generation = new GP_Population(founder_population.Species);
            generation.AddRange(offspring);

            // Do some generation-specific mutation :
            generation.Mutate(Settings.GA_Mutations);

            for (int counter = 0; counter < generation.Count; ++counter)
            {
                // Each genome is made unique against the species table after mutation, so the
                // mutation step cannot reintroduce a known genome.
                if (!CreateUniqueGenome(generation[counter]))
                {
                    generation[counter].AddHistoryRecord("Genome could not be made unique.");
                }
            }

            // Return the new generation to the caller :
            return generation;
        }

        private bool CreateUniqueGenome(GP_Genome genome)
        {
            // Caps collision avoidance at 1000 mutation attempts so a crowded genome table cannot
            // loop forever; the genome then stays a duplicate and false is returned.
            for(int counter = 0; counter < 1000; ++counter) //don't allow more than 1000 iterations
            {
                //does this genome already exist?
                if(!m_species.GenomeTable.Contains(genome, true))
                {
                    return true;
                }

                genome.AddHistoryRecord("Genome was mutated to avoid collision");

                //get a random gene, normalize it, see if a mutation is possible
                int gene_index = GP_Galapagos.RandomValue(0, genome.Count); //pick a gene to mutate
                int range = genome[gene_index].UpperLimit - genome[gene_index].LowerLimit; //create a range from it
                // The step is 1% of the gene's span, truncated: a span of 250 gives 2, and spans
                // under 100 give 0 before being raised to 1.
                range = (int)(range * 0.01); //make it 1% of the total possible
                range = Math.Max(range, 1); 
                // The step is drawn between 1 and the clamped range, so the gene always moves by
                // at least one unit.
                range = GP_Galapagos.RandomValue(1, range); //create a random mutation within that range
                if(GP_Galapagos.RandomValue() < 0.5)
                {
                    genome[gene_index].Set(genome[gene_index].Value + range); //mutate the gene
                }
                else
                {
                    genome[gene_index].Set(genome[gene_index].Value - range); //mutate the gene
                }
                
            }
         
            return false;
        }

        /// <summary>
        /// Creates a number of couples, using a mix of coupling strategies.
        /// </summary>
        private List<GP_Couple> CreateCouples(GP_Population founder_population,int size)
        {
            List<GP_Couple> couples = new List<GP_Couple>();

            // GA_Coupling.Count is checked to be non-zero in Evolve, which guards this division.
            int portion = size / Settings.GA_Coupling.Count;

            for(int i=0; i<Settings.GA_Coupling.Count; ++i)
            {
                int couple_count = 0;
                if(i == (Settings.GA_Coupling.Count-1))
                {
                    // The last strategy takes whatever remains, so the integer division remainder
                    // is not lost: size 10 with 3 strategies gives 3, 3 and 4 requested couples.
                    couple_count = size - couples.Count;
                }
                else
                {
                    // Requests are based on couples actually returned so far, so a strategy that
                    // returns fewer shifts the shortfall onto later ones.
                    couple_count = Math.Min(portion, size - couples.Count);
                }

                // A null result from a coupling strategy is tolerated and simply contributes no
                // couples.
                List<GP_Couple> sub_couples = Settings.GA_Coupling[i].CreateCouples(founder_population, Settings.GA_InbreedingFactor, couple_count);
                if(sub_couples!=null)
                    couples.AddRange(sub_couples);
            }

            return couples;
        }

        private List<GP_Genome> CreateOffspring(IList<GP_Couple> couples, GP_Population population)
        {
            List<GP_Genome> offspring = new List<GP_Genome>(couples.Count);
            int cu = -1;

            //iterate over the couples, creating offspring...
            for (int counter = 0; counter < couples.Count; ++counter)
            {
                ++cu;
                // Coalescence strategies are used in rotation, one per couple, including couples
                // that are later skipped.
                cu %= Settings.GA_Coalescence.Count;

                //Get each parent's index :                
                int mother_index = population.IndexOf(couples[counter].Mother);
                // Parents are located by reference in the founder population; a couple naming a
                // genome outside it is dropped.
                int father_index = population.IndexOf(couples[counter].Father);
                

                //if either (or both) parents could not be located in the 
                //current population, skip this couple:
                if (mother_index < 0 || father_index < 0) continue;
                
                //get the genomes
                GP_Genome mother = population[mother_index];
                GP_Genome father = population[father_index];
                
                //have the genomes coalesce to produce offspring
                GP_Genome child = Settings.GA_Coalescence[cu].Coalesce(mother, father);

                //deal with a failed coalescence
                if (child != null)
                {
                    //keep track of the number of children parents have produced :
                    mother.Offspring++;
                    // Offspring counts are only raised when a child was actually produced.
                    father.Offspring++;
                    offspring.Add(child);
                }
            }
              
            return offspring;
            
            
        }

        
        #endregion
    }
}
