/*
 * Links a set of number sliders and gene lists (the genotype) to one output parameter (the
 * phenotype) so a Galapagos solver can drive a Grasshopper document. CreateGenome reads the
 * current tick positions into genes in genotype order. ComputeFitness writes a genome's values
 * back in that same order, re-solves the document and averages the phenotype's numeric output into
 * the fitness. Genes map to objects only by position, so the genotype must not change between
 * creating a genome and scoring it. PhenoType must be set before ComputeFitness is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galapagos.Solvers;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

namespace GalapagosComponents
{
    public class GalapagosFitnessDelegate
    {
        /// <summary>
        /// Order defines gene layout: each slider yields one gene, each gene list yields one gene
        /// per entry.
        /// </summary>
        List<IGH_DocumentObject> m_genotype = new List<IGH_DocumentObject>();
        IGH_Param m_phenotype;
        /// <summary>
        /// Earliest time at which the next solution may run in Default mode rather than Silent.
        /// </summary>
        DateTime? lastFitness;

        public void ClearGenome()
        {
            m_genotype.Clear();
        }
        public void AddGene(GH_NumberSlider slider)
        {
            // Adding the same object twice throws, so each object owns exactly one run of genes.
            if (m_genotype.Contains(slider))
            {
                throw new InvalidOperationException("Slider is already part of this genome");
            }

            m_genotype.Add(slider);
        }
        public void AddGene(GalapagosGeneListObject genelist)
        {
            if (m_genotype.Contains(genelist))
            {
                throw new InvalidOperationException("GeneList is already part of this genome");
            }

            m_genotype.Add(genelist);

        }

        public List<Guid> GenoType
        {
            get
            {
                // Guids are returned in genotype order, matching gene order.
                List<Guid> genes = new List<Guid>(m_genotype.Count);
                foreach (IGH_DocumentObject gene in m_genotype)
                {
                    genes.Add(gene.InstanceGuid);
                }
                return genes;
            }
        }

        public IGH_Param PhenoType
        {
            get
            {
                return m_phenotype;
            }
            set
            {
                m_phenotype = value;
            }
        }

        public GP_Genome CreateGenome()
        {
            GP_Genome genome = new GP_Genome();

            for (int i = 0; i < m_genotype.Count; i++)
            {
                if (m_genotype[i] is GH_NumberSlider)
                {
                    GH_NumberSlider slider = (GH_NumberSlider)m_genotype[i];
                    // Each slider gene ranges over 0 to TickCount and starts at the slider's
                    // current tick.
                    genome.Add(new GP_Gene(slider.TickValue, 0, slider.TickCount));
                }
                else if (m_genotype[i] is GalapagosGeneListObject)
                {
                    GalapagosGeneListObject genelist = (GalapagosGeneListObject)m_genotype[i];
                    for (int j = 0; j < genelist.Count; j++)
                    {
                        // All entries of one gene list share the same TickCount range.
                        genome.Add(new GP_Gene(genelist.get_TickValue(j), 0, genelist.TickCount));
                    }

                }
                else
                {
                    // A case we havent't expected
                }

            }

            return genome;
        }

        public void ComputeFitness(GP_Genome genome)
        {
            if (genome == null)
            {
                throw new ArgumentNullException("genome");
            }

            // NaN remains the fitness whenever the method returns before a value is found.
            genome.Fitness = double.NaN;

            GH_Document doc = m_phenotype.OnPingDocument();
            if (doc == null)
            {
                Grasshopper.Tracing.Assert(new Guid("{163D9456-CC08-4282-AB99-47A5D67D653B}"), "Phenotype document could not be found");
                return;
            }

            int gene_ix=0;
            int slider_ix = 0;

            // Two cursors walk in step; for slider, 3-entry list, slider the genome has 5 genes:
            // gene 0, genes 1 to 3, gene 4.
            while (gene_ix<genome.Count())
            {
                if (slider_ix >= m_genotype.Count)
                    break;

                GP_Gene gene= genome[gene_ix];

                IGH_DocumentObject obj = m_genotype[slider_ix];
                
                if (obj is GH_NumberSlider)
                {
                    GH_NumberSlider slider = (GH_NumberSlider)obj;
                    // Slider events are suppressed while the tick is set, and
                    // ExpireSolution(false) only marks it expired, so one NewSolution below
                    // recomputes everything.
                    slider.Slider.RaiseEvents = false;
                    slider.TickValue = genome[gene_ix].Value;
                    slider.ExpireSolution(false);
                    slider.Slider.RaiseEvents = true;
                    gene_ix++;
                    slider_ix++;
                }
                else if (obj is GalapagosGeneListObject)
                {
                    GalapagosGeneListObject gl = (GalapagosGeneListObject)obj;
                    for (int j = 0; j < gl.Count; j++)
                    {
                        gl.set_TickValue(j,genome[gene_ix].Value);
                        gene_ix++;
                        // Stops filling the list if the genome runs out of genes.
                        if (gene_ix >= genome.Count) break;
                    }

                    gl.ExpireSolution(false);
                    slider_ix++;
                }
                else
                {
                    // some case we havent expected
                }
            }

            DateTime now=DateTime.Now;
            GH_SolutionMode sol_mod = GH_SolutionMode.Silent;
            // Throttles to one Default-mode solution per half second; calls at 0s, 0.2s and 0.6s
            // run Default, Silent, Default.
            if (lastFitness == null || now >= lastFitness.Value)
            {
                sol_mod = GH_SolutionMode.Default;
                lastFitness = now.AddSeconds(0.5);
            }

            doc.NewSolution(false, sol_mod );


            // No output leaves the fitness at NaN without a history note.
            if (m_phenotype.VolatileData.IsEmpty)
            {
                return;
            }

            double avg = 0;
            int n = 0;
            foreach (IGH_Goo goo in m_phenotype.VolatileData.AllData(true))
            {
                double val = double.NaN;
                // Values that cannot convert to a number, or convert to NaN, are ignored.
                if (GH_Convert.ToDouble(goo, ref val, GH_Conversion.Both))
                {
                    if (!double.IsNaN(val))
                    {
                        avg += val;
                        n++;
                    }
                }
            }

            if (n == 0)
            {
                genome.AddHistoryRecord("No fitness value was supplied");
                return;
            }

            if (n == 1)
            {
                genome.Fitness = avg;
                return;
            }

            // With values 2 and 4, fitness is 6 / 2 = 3 and a note is added.
            if (n > 1)
            {
                genome.AddHistoryRecord("Multiple fitness values were supplied, fitness is defined as the average.");
                genome.Fitness = avg / n;
                return;
            }

        }
    }
}
