using System;
using System.Collections.Generic;
using System.Linq;
using Galapagos.Solvers;
using Galapagos.Solvers.Evolution;
using Xunit;
using Annealer = Galapagos.Solvers.Annealing.GP_Solver;
using Evolver = Galapagos.Solvers.Evolution.GP_Solver;

namespace Tests;

/// <summary>
/// The evolutionary and annealing solvers, density search, mutation and coupling, on a three-gene
/// problem with a known best.
/// </summary>
public class GalapagosTests
{
  // Three genes of 0..100 ticks; the fitness is best (0) at 17, 63, 88.
  static readonly int[] Best = { 17, 63, 88 };

  /// <summary>
  /// Squared distance from Best; genes 16, 63, 90 give 1 + 0 + 4 = 5.
  /// </summary>
  static double Error(GP_Genome g) => Enumerable.Range(0, Best.Length).Sum(i => Math.Pow(g[i].Value - Best[i], 2));

  /// <summary>
  /// Three genes at 50 in 0..100. Adam sets the density search bounds and is the first annealing
  /// start.
  /// </summary>
  static GP_Genome Adam() => new GP_Genome(new[] { new GP_Gene(50, 0, 100), new GP_Gene(50, 0, 100), new GP_Gene(50, 0, 100) });

  // The founder generation as the editor makes it: well spread genomes from a density search, scored.
  static GP_Species Founders(GP_SolverSettings settings, GP_FitnessDelegate fitness)
  {
    var species = new GP_Species();
    var founder = new GP_Population(species);
    // One dimension per gene of Adam.
    var search = new Galapagos.Solvers.GP_DensitySearch(3);
    search.SetMinMaxFromGenome(Adam());
    // InitialSize × InitialBoost genomes; 20 × 3 = 60 in the size test.
    for (int i = 0; i < settings.GA_InitialSize * settings.GA_InitialBoost; i++)
    {
      GP_Genome g = search.FindIsolatedGenome(GP_DensitySearchMethod.NearestNeighbour);
      // Each genome joins the search so the next one is placed away from it too.
      search.AddGenome(g);
      founder.Add(g);
    }
    // The founders are scored before the solver sees them, as Evolve compares against their
    // fitness.
    founder.ComputeFitness(fitness, null, settings);
    species.Populations.Add(founder);
    return species;
  }

  [Fact]
  public void DensitySearchPicksTheCandidateFarthestFromTheSamples()
  {
    // Samples at both ends of 0..100: the most isolated of 50 candidates lies near the middle.
    var search = new GP_DensitySearch(1) { Minimum = new[] { 0.0 }, Maximum = new[] { 100.0 } };
    search.AddCoordinate(new[] { 0.0 });
    search.AddCoordinate(new[] { 100.0 });
    // Both methods must land in the gap between the two samples.
    foreach (var method in new[] { GP_DensitySearchMethod.NearestNeighbour, GP_DensitySearchMethod.AllCoordinates })
      Assert.InRange(search.FindIsolatedCoordinate(method, 50)[0], 25.0, 75.0);
  }

  [Fact]
  public void EvolutionarySolverGetsCloseToTheKnownMaximum()
  {
    var settings = GP_SolverSettings.Default;
    settings.GA_InitialSize = 30;
    // A limit on fruitless generations lets the run end with terminate before the 300 cap.
    settings.GA_FruitlessLimit = 15;
    // Fitness is the negated error, so the evolver's maximum is the genome nearest Best.
    GP_FitnessDelegate fitness = g => g.Fitness = -Error(g);
    var solver = new Evolver { Species = Founders(settings, fitness), Settings = settings, FitnessDelegate = fitness };
    int solved = 0;
    solver.GenomeSolved += (s, e) => { Assert.Same(solver, e.Solver); solved++; };

    var instruction = GP_SolverInstruction.@continue;
    for (int generation = 0; generation < 300 && instruction == GP_SolverInstruction.@continue; generation++)
      instruction = solver.Evolve();

    Assert.Equal(GP_SolverInstruction.terminate, instruction); // stalled, no threshold set
    Assert.True(solved > 0);
    GP_Genome best = solver.Species.Populations.MostRecent.FittestGenome;
    // 12 allows each gene to be off by 2 (3 × 2² = 12).
    Assert.True(Error(best) <= 12, $"best genome {string.Join(",", best.Select(g => g.Value))} is too far off");
  }

  [Fact]
  public void AnnealingSolverMinimizesUntilTheThresholdIsReached()
  {
    var settings = GP_SolverSettings.Default;
    // With the target at minus infinity the annealer minimises the raw error; the threshold of 2
    // ends it with complete.
    settings.Target = double.NegativeInfinity;
    settings.Threshold = 2.0;
    settings.SA_EnergyDecay = 0.97;
    var solver = new Annealer { Settings = settings, FitnessDelegate = g => g.Fitness = Error(g) };
    double[] temperatures = new double[2];
    solver.GenomeSolved += (s, e) => { temperatures[0] = temperatures[1]; temperatures[1] = solver.CurrentTemperature; };

    var instruction = GP_SolverInstruction.@continue;
    for (int track = 0; track < 50 && instruction == GP_SolverInstruction.@continue; track++)
      instruction = solver.Anneal(solver.FittestGenome ?? Adam());

    Assert.Equal(GP_SolverInstruction.complete, instruction);
    Assert.True(Error(solver.FittestGenome) <= 2.0);
    // More than one genome over all tracks shows the history records the run.
    Assert.True(solver.History.Sum(t => t.Count) > 1);

    // The abort delegate ends a track at once.
    solver.AbortDelegate = () => true;
    Assert.Equal(GP_SolverInstruction.terminate, solver.Anneal(Adam()));
  }

  [Fact]
  public void MutationsKeepGenesWithinTheirLimits()
  {
    var mutation = new GP_Mutation(GP_MutationAlgorithm.point, 1, 100);
    // The first two genes sit at a limit and the third is given its limits high first, so the
    // range check covers both edges.
    var genome = new GP_Genome(new[] { new GP_Gene(0, 0, 10), new GP_Gene(10, 0, 10), new GP_Gene(-5, 3, -5) });
    int mutations = 0;
    for (int i = 0; i < 500; i++)
    {
      mutations += mutation.MutateGenome(genome);
      Assert.All(genome, g => Assert.InRange(g.Value, g.LowerLimit, g.UpperLimit));
    }
    // MutateGenome returns how many mutations it made; 500 calls must make more than 100.
    Assert.True(mutations > 100);
    Assert.Equal(3, genome.Count);
  }

  [Fact]
  public void CouplingPicksFitMothersAndMatesByInbreedingFactor()
  {
    var population = new GP_Population(new GP_Species());
    for (int i = 0; i < 50; i++)
      population.Add(new GP_Genome(new[] { new GP_Gene(2 * i, 0, 100) }) { Fitness = i, FitnessInternal = i });

    var coupling = new GP_InbreedingCoupling();
    // Inbreeding factor 100 mates similar genomes, -100 dissimilar ones; 400 couples each.
    var close = coupling.CreateCouples(population, 100, 400);
    var far = coupling.CreateCouples(population, -100, 400);

    Assert.Equal(400, close.Count);
    // More than 250 of 400 mothers come from the fitter half.
    Assert.True(close.Count(c => c.Mother.Fitness >= 25) > 250, "fitter genomes should be picked as mothers more often");
    Assert.True(close.Average(c => c.Mother.Distance(c.Father)) < 0.15);
    Assert.True(far.Average(c => c.Mother.Distance(c.Father)) > 0.5);
  }

  [Fact]
  public void GenerationsKeepTheirSizeAndTheFittestFounders()
  {
    var settings = GP_SolverSettings.Default;
    settings.GA_InitialSize = 20;
    settings.GA_InitialBoost = 3;
    // 10% of 60 founders is 6, the most that may carry over into a generation of InitialSize 20.
    settings.GA_MaintainPercentage = 10;
    GP_FitnessDelegate fitness = g => g.Fitness = -Error(g);
    var species = Founders(settings, fitness);
    var founders = species.Populations[0];
    Assert.Equal(60, founders.Count);
    GP_Genome fittest = founders.FittestGenome;

    var solver = new Evolver { Species = species, Settings = settings, FitnessDelegate = fitness };
    solver.Evolve();

    var next = species.Populations.MostRecent;
    Assert.Equal(2, species.Populations.Count);
    Assert.Equal(20, next.Count);
    Assert.Contains(fittest, next);
    Assert.InRange(next.Count(g => founders.Contains(g)), 1, 6); // 10% of the founders at most survive
    Assert.True(next.MaximumFitness >= founders.MaximumFitness);
  }

  [Fact]
  public void EvolutionStopsAfterFruitlessGenerationsAndCompletesAtTheThreshold()
  {
    var settings = GP_SolverSettings.Default;
    settings.GA_InitialSize = 10;
    settings.GA_FruitlessLimit = 4;
    // A constant fitness never improves, so with a limit of 4 the fourth Evolve terminates.
    GP_FitnessDelegate flat = g => g.Fitness = 1.0;
    var solver = new Evolver { Species = Founders(settings, flat), Settings = settings, FitnessDelegate = flat };
    var results = Enumerable.Range(0, 4).Select(_ => solver.Evolve()).ToArray();
    Assert.Equal(new[] { GP_SolverInstruction.@continue, GP_SolverInstruction.@continue, GP_SolverInstruction.@continue, GP_SolverInstruction.terminate }, results);

    // The constant fitness of 1.0 meets a threshold of 1.0 at once.
    settings.Threshold = 1.0;
    var done = new Evolver { Species = Founders(settings, flat), Settings = settings, FitnessDelegate = flat };
    Assert.Equal(GP_SolverInstruction.complete, done.Evolve());
  }

  [Fact]
  public void SettingsReadBackWhatWasSaved()
  {
    var settings = GP_SolverSettings.Default;
    settings.Solver = GP_SolverType.Annealing;
    settings.Target = double.NegativeInfinity;
    settings.Threshold = 0.25;
    settings.GA_InbreedingFactor = -50;
    settings.SA_EnergyDecay = 0.9;
    settings.RuntimeLimit = TimeSpan.FromMinutes(90);
    // Added after the default mutations, so Last() finds it on reading.
    settings.GA_Mutations.Add(new GP_Mutation(GP_MutationAlgorithm.reversal, 7, 30));

    var read = new GP_SolverSettings();
    read.Deserialize(settings.Serialize());

    // Serialising the read settings must give the same text as the originals.
    Assert.Equal(settings.Serialize(), read.Serialize());
    Assert.Equal(GP_SolverType.Annealing, read.Solver);
    Assert.True(double.IsNegativeInfinity(read.Target));
    Assert.Equal(0.9, read.SA_EnergyDecay);
    Assert.Equal(GP_MutationAlgorithm.reversal, read.GA_Mutations.Last().Algorithm);
    // Coupling and coalescence stay at their defaults and must read back as such.
    Assert.IsType<GP_InbreedingCoupling>(read.GA_Coupling.Single());
    Assert.Equal(2, read.GA_Coalescence.Count);
  }
}
