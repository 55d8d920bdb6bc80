using System;
using System.Collections.Generic;
using System.Linq;

namespace Galapagos.Solvers.Annealing
{
    /// <summary>
    /// Simulated annealing: from a start genome the solver jumps to nearby genomes, always keeping
    /// a better one and keeping a worse one with a chance that shrinks as the temperature falls.
    /// The temperature starts at SA_InitialEnergy and is multiplied by SA_EnergyDecay after every
    /// jump; the jump size is the temperature as a percentage of each gene's range. One call of
    /// Anneal runs one track, until the track has cooled down or the abort delegate says stop.
    /// </summary>
    public class GP_Solver
    {
        #region Delegates

        public delegate void GenomeSolvedEventHandler(object sender, GP_GenomeSolvedEventArgs e);

        #endregion

        #region Members

        /// <summary>
        /// A track is over once the temperature falls below this (in percent).
        /// </summary>
        private const double FreezingPoint = 0.1;
        /// <summary>
        /// The number of recent fitnesses whose span measures how bad a loss is.
        /// </summary>
        private const int RecentCount = 25;

        private GP_AbortDelegate m_abort_delegate;
        private GP_FitnessDelegate m_fitness_delegate;
        private GP_SolverSettings m_settings = GP_SolverSettings.Default;

        private double m_temperature;
        private GP_Genome m_fittest;
        private readonly List<List<GP_Genome>> m_history = new List<List<GP_Genome>>();

        #endregion

        #region Events

        public event GenomeSolvedEventHandler GenomeSolved;
        private void OnGenomeSolved(GP_Genome genome)
        {
            if (GenomeSolved == null) return;
            GP_GenomeSolvedEventArgs e = new GP_GenomeSolvedEventArgs(genome, genome.FitnessInternal);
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

        /// <summary>
        /// Gets the temperature of the running track, in percent (0 to 100).
        /// </summary>
        public double CurrentTemperature
        {
            get { return m_temperature; }
        }

        /// <summary>
        /// Gets the fittest genome found over all tracks, null before any genome was scored.
        /// </summary>
        public GP_Genome FittestGenome
        {
            get { return m_fittest; }
        }

        /// <summary>
        /// Gets the tracks run so far, oldest first; each track lists the genomes the annealer
        /// stood on, in order.
        /// </summary>
        public List<List<GP_Genome>> History
        {
            get { return m_history; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs one annealing track from the given genome (which is not changed).
        /// </summary>
        /// <returns>complete when a good enough genome was found, terminate when aborted,
        /// continue when the track cooled down.</returns>
        public GP_SolverInstruction Anneal(GP_Genome start)
        {
            if (start == null) throw new GP_Exception("GP_AnnealingSolver.Anneal() cannot be called without a start genome.");
            if (start.Count == 0) throw new GP_Exception("GP_AnnealingSolver.Anneal() cannot be called with an empty start genome.");
            if (Settings == null) throw new GP_Exception("GP_AnnealingSolver.Settings is a null reference");
            if (FitnessDelegate == null) throw new GP_Exception("GP_AnnealingSolver.Anneal() cannot be called without a defined Fitness Delegate.");

            List<GP_Genome> track = new List<GP_Genome>();
            m_history.Add(track);
            m_temperature = Settings.SA_InitialEnergy;

            if (Aborted()) return GP_SolverInstruction.terminate;
            GP_Genome current = new GP_Genome(start);
            current.AddHistoryRecord(string.Format("Start of annealing track {0}", m_history.Count));
            if (Solve(current)) return GP_SolverInstruction.complete;
            track.Add(current);

            // The fitnesses most recently seen on this track; their span is the yardstick for losses.
            Queue<double> recent = new Queue<double>();
            if (!double.IsNaN(current.FitnessInternal)) recent.Enqueue(current.FitnessInternal);

            while (m_temperature >= FreezingPoint)
            {
                if (Aborted()) return GP_SolverInstruction.terminate;

                GP_Genome candidate = Jump(current, 0.01 * m_temperature);
                if (Solve(candidate)) return GP_SolverInstruction.complete;

                if (!double.IsNaN(candidate.FitnessInternal))
                {
                    recent.Enqueue(candidate.FitnessInternal);
                    if (recent.Count > RecentCount) recent.Dequeue();

                    if (Accept(current.FitnessInternal, candidate.FitnessInternal, recent.Max() - recent.Min()))
                    {
                        current = candidate;
                        track.Add(current);
                    }
                }
                m_temperature *= Settings.SA_EnergyDecay;
            }
            return GP_SolverInstruction.@continue;
        }

        private bool Aborted()
        {
            return AbortDelegate != null && AbortDelegate();
        }

        /// <summary>
        /// Scores a genome, keeps track of the fittest and raises GenomeSolved.
        /// Returns whether the genome is good enough to stop.
        /// </summary>
        private bool Solve(GP_Genome genome)
        {
            FitnessDelegate(genome);
            genome.FitnessInternal = Settings.MapFitness(genome.Fitness);
            if (!double.IsNaN(genome.FitnessInternal))
            {
                if (m_fittest == null || genome.FitnessInternal > m_fittest.FitnessInternal) m_fittest = genome;
            }
            OnGenomeSolved(genome);
            return Settings.IsFitnessGoodEnough(genome.Fitness);
        }

        /// <summary>
        /// Creates a neighbour of a genome: SA_DriftRate percent of its genes (at least one) move by
        /// up to the given fraction of their range. A neighbour always differs from the genome in at
        /// least one gene, unless no gene can change at all.
        /// </summary>
        private GP_Genome Jump(GP_Genome genome, double range)
        {
            GP_Genome next = new GP_Genome(genome);
            int count = (int)Math.Round(next.Count * Settings.SA_DriftRate * 0.01);
            count = Math.Max(1, Math.Min(next.Count, count));

            bool changed = false;
            for (int i = 0; i < count; i++)
            {
                int index = GP_Galapagos.RandomValue(0, next.Count);
                GP_Gene gene = next[index];
                int old = gene.Value;
                gene.NormalisedValue += GP_Galapagos.RandomValue(-range, range);
                if (gene.Value != old)
                {
                    changed = true;
                    next.AddHistoryRecord(string.Format("Annealing jump at index {0}: {1} -> {2}", index, old, gene.Value));
                }
            }

            if (!changed)
            {
                // The jump was too small to move any gene by a whole step; move one gene by one step.
                int index = GP_Galapagos.RandomValue(0, next.Count);
                GP_Gene gene = next[index];
                int old = gene.Value;
                gene.Set(old + (GP_Galapagos.RandomValue() < 0.5 ? -1 : 1));
                if (gene.Value == old) gene.Set(old + (gene.Value == gene.LowerLimit ? 1 : -1));
                next.AddHistoryRecord(string.Format("Annealing step at index {0}: {1} -> {2}", index, old, gene.Value));
            }
            return next;
        }

        /// <summary>
        /// A better (or equal) candidate is always accepted; a worse one with the chance
        /// exp(-loss / (span * t)), where the loss is measured against the span of the fitnesses seen
        /// most recently on this track and t is the temperature as a fraction.
        /// </summary>
        private bool Accept(double current, double candidate, double span)
        {
            if (double.IsNaN(current)) return true;
            if (candidate >= current) return true;
            double t = 0.01 * m_temperature;
            if (t <= 0.0 || span <= 0.0) return false;
            double chance = Math.Exp(-(current - candidate) / (span * t));
            return GP_Galapagos.RandomValue() < chance;
        }

        #endregion
    }
}
