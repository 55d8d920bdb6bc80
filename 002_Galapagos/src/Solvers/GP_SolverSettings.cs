using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Galapagos.Solvers.Evolution;

namespace Galapagos.Solvers
{
	/// <summary>
	/// All the settings of a solver run: the goal (target and threshold), the runtime limit, and the
	/// settings of the evolutionary (GA_*) and the annealing (SA_*) solver.
	/// </summary>
	public class GP_SolverSettings
	{
		private GP_SolverType m_solver = GP_SolverType.Evolutionary;

		private double m_target = double.PositiveInfinity;
		private double m_threshold = double.NaN;
		private bool m_use_runtime = false;
		private TimeSpan m_runtime = TimeSpan.FromHours(12);

		private int m_ga_fruitless = 50;
		private int m_ga_initial_size = 50;
		private int m_ga_initial_boost = 2;
		private int m_ga_minimum_size = 20;
		private int m_ga_maintain = 5;
		private int m_ga_inbreeding = 75;
		private List<GP_Mutation> m_ga_mutations = new List<GP_Mutation>();
		private List<IGP_Coupling> m_ga_coupling = new List<IGP_Coupling>();
		private List<IGP_Coalescence> m_ga_coalescence = new List<IGP_Coalescence>();

		private int m_sa_energy = 100;
		private double m_sa_decay = 0.95;
		private int m_sa_drift = 25;

		/// <summary>
		/// Initializes a new settings object with the default values and no mutation, coupling or
		/// coalescence types (see Default for a complete set).
		/// </summary>
		public GP_SolverSettings()
		{
		}
		/// <summary>
		/// Initializes a new settings object that duplicates the given one.
		/// </summary>
		public GP_SolverSettings(GP_SolverSettings other)
		{
			m_solver = other.m_solver;
			m_target = other.m_target;
			m_threshold = other.m_threshold;
			m_use_runtime = other.m_use_runtime;
			m_runtime = other.m_runtime;
			m_ga_fruitless = other.m_ga_fruitless;
			m_ga_initial_size = other.m_ga_initial_size;
			m_ga_initial_boost = other.m_ga_initial_boost;
			m_ga_minimum_size = other.m_ga_minimum_size;
			m_ga_maintain = other.m_ga_maintain;
			m_ga_inbreeding = other.m_ga_inbreeding;
			foreach (GP_Mutation mutation in other.m_ga_mutations) m_ga_mutations.Add(new GP_Mutation(mutation));
			m_ga_coupling.AddRange(other.m_ga_coupling);
			m_ga_coalescence.AddRange(other.m_ga_coalescence);
			m_sa_energy = other.m_sa_energy;
			m_sa_decay = other.m_sa_decay;
			m_sa_drift = other.m_sa_drift;
		}

		/// <summary>
		/// Gets a new settings object with the default values and the default mutation, coupling
		/// and coalescence types.
		/// </summary>
		public static GP_SolverSettings Default
		{
			get
			{
				GP_SolverSettings settings = new GP_SolverSettings();
				settings.m_ga_mutations.Add(new GP_Mutation(GP_MutationAlgorithm.point, 3, 10));
				settings.m_ga_mutations.Add(new GP_Mutation(GP_MutationAlgorithm.point, 10, 50));
				settings.m_ga_coupling.Add(new GP_InbreedingCoupling());
				settings.m_ga_coalescence.Add(new GP_CrossoverCoalescence());
				settings.m_ga_coalescence.Add(new GP_BlendCoalescence());
				return settings;
			}
		}

		#region General
		public GP_SolverType Solver
		{
			get { return m_solver; }
			set { m_solver = value; }
		}
		/// <summary>
		/// Gets or sets the fitness goal: PositiveInfinity to maximize, NegativeInfinity to minimize,
		/// or a value the fitness should approach.
		/// </summary>
		public double Target
		{
			get { return m_target; }
			set { m_target = value; }
		}
		/// <summary>
		/// Gets whether the target is open-ended (maximize or minimize).
		/// </summary>
		public bool InfiniteTarget
		{
			get { return double.IsInfinity(m_target) || m_target == double.MaxValue || m_target == double.MinValue; }
		}
		/// <summary>
		/// Gets or sets the fitness at which a maximizing or minimizing search is good enough, NaN for none.
		/// </summary>
		public double Threshold
		{
			get { return m_threshold; }
			set { m_threshold = value; }
		}
		public bool UseRuntimeLimit
		{
			get { return m_use_runtime; }
			set { m_use_runtime = value; }
		}
		public TimeSpan RuntimeLimit
		{
			get { return m_runtime; }
			set { m_runtime = value; }
		}

		/// <summary>
		/// Maps a fitness onto a scale where larger is always better: maximizing keeps it,
		/// minimizing negates it, and a finite target gives minus the distance to the target.
		/// </summary>
		public double MapFitness(double fitness)
		{
			if (double.IsNaN(fitness)) return double.NaN;
			if (InfiniteTarget)
			{
				if (m_target > 0) return fitness;
				return -fitness;
			}
			return -Math.Abs(fitness - m_target);
		}
		/// <summary>
		/// Gets whether a fitness meets the goal: reaching the threshold when maximizing or
		/// minimizing, or hitting the target when it is finite.
		/// </summary>
		public bool IsFitnessGoodEnough(double fitness)
		{
			if (double.IsNaN(fitness)) return false;
			if (InfiniteTarget)
			{
				if (double.IsNaN(m_threshold)) return false;
				if (m_target > 0) return fitness >= m_threshold;
				return fitness <= m_threshold;
			}
			double tolerance = 1e-12 * Math.Max(1.0, Math.Abs(m_target));
			return Math.Abs(fitness - m_target) <= tolerance;
		}
		#endregion

		#region Evolutionary solver
		/// <summary>
		/// Gets or sets the number of generations without improvement after which the evolution stops.
		/// </summary>
		public int GA_FruitlessLimit
		{
			get { return m_ga_fruitless; }
			set { m_ga_fruitless = Math.Max(1, value); }
		}
		/// <summary>
		/// Gets or sets the number of genomes in each generation.
		/// </summary>
		public int GA_InitialSize
		{
			get { return m_ga_initial_size; }
			set { m_ga_initial_size = Math.Max(1, value); }
		}
		/// <summary>
		/// Gets or sets the factor by which the first generation is larger than the others.
		/// </summary>
		public int GA_InitialBoost
		{
			get { return m_ga_initial_boost; }
			set { m_ga_initial_boost = Math.Max(1, value); }
		}
		/// <summary>
		/// Gets or sets the least number of genomes a generation may hold.
		/// </summary>
		public int GA_MinimumSize
		{
			get { return m_ga_minimum_size; }
			set { m_ga_minimum_size = Math.Max(1, value); }
		}
		/// <summary>
		/// Gets or sets the percentage of the fittest genomes that survive into the next generation.
		/// </summary>
		public int GA_MaintainPercentage
		{
			get { return m_ga_maintain; }
			set { m_ga_maintain = Math.Max(0, Math.Min(100, value)); }
		}
		/// <summary>
		/// Gets or sets how alike mates are (-100 to 100): 100 picks the most similar genomes,
		/// 0 and below the most different ones.
		/// </summary>
		public int GA_InbreedingFactor
		{
			get { return m_ga_inbreeding; }
			set { m_ga_inbreeding = Math.Max(-100, Math.Min(100, value)); }
		}
		public List<GP_Mutation> GA_Mutations
		{
			get { return m_ga_mutations; }
		}
		public List<IGP_Coupling> GA_Coupling
		{
			get { return m_ga_coupling; }
		}
		public List<IGP_Coalescence> GA_Coalescence
		{
			get { return m_ga_coalescence; }
		}
		#endregion

		#region Annealing solver
		/// <summary>
		/// Gets or sets the starting temperature of each annealing track (0 to 100, in percent of the
		/// gene range a jump may cover).
		/// </summary>
		public int SA_InitialEnergy
		{
			get { return m_sa_energy; }
			set { m_sa_energy = Math.Max(0, Math.Min(100, value)); }
		}
		/// <summary>
		/// Gets or sets the factor the temperature is multiplied with after every jump.
		/// </summary>
		public double SA_EnergyDecay
		{
			get { return m_sa_decay; }
			set { m_sa_decay = value; }
		}
		/// <summary>
		/// Gets or sets the percentage of genes changed by every jump (at least one).
		/// </summary>
		public int SA_DriftRate
		{
			get { return m_sa_drift; }
			set { m_sa_drift = Math.Max(0, Math.Min(100, value)); }
		}
		#endregion

		#region Serialize/Deserialize
		/// <summary>
		/// Writes these settings to an xml string.
		/// </summary>
		public string Serialize()
		{
			StringBuilder text = new StringBuilder();
			XmlWriterSettings ws = new XmlWriterSettings();
			ws.OmitXmlDeclaration = true;
			using (XmlWriter writer = XmlWriter.Create(text, ws))
			{
				writer.WriteStartElement("solver_settings");
				writer.WriteElementString("solver", ((int)m_solver).ToString(CultureInfo.InvariantCulture));
				writer.WriteElementString("target", m_target.ToString("R", CultureInfo.InvariantCulture));
				writer.WriteElementString("threshold", m_threshold.ToString("R", CultureInfo.InvariantCulture));
				writer.WriteElementString("use_runtime", m_use_runtime ? "1" : "0");
				writer.WriteElementString("runtime", m_runtime.Ticks.ToString(CultureInfo.InvariantCulture));

				writer.WriteElementString("ga_fruitless", m_ga_fruitless.ToString(CultureInfo.InvariantCulture));
				writer.WriteElementString("ga_initial_size", m_ga_initial_size.ToString(CultureInfo.InvariantCulture));
				writer.WriteElementString("ga_initial_boost", m_ga_initial_boost.ToString(CultureInfo.InvariantCulture));
				writer.WriteElementString("ga_minimum_size", m_ga_minimum_size.ToString(CultureInfo.InvariantCulture));
				writer.WriteElementString("ga_maintain", m_ga_maintain.ToString(CultureInfo.InvariantCulture));
				writer.WriteElementString("ga_inbreeding", m_ga_inbreeding.ToString(CultureInfo.InvariantCulture));
				foreach (GP_Mutation mutation in m_ga_mutations)
				{
					writer.WriteStartElement("mutation");
					mutation.Serialize(writer);
					writer.WriteEndElement();
				}
				foreach (IGP_Coupling coupling in m_ga_coupling)
					writer.WriteElementString("coupling", coupling.GetType().FullName);
				foreach (IGP_Coalescence coalescence in m_ga_coalescence)
					writer.WriteElementString("coalescence", coalescence.GetType().FullName);

				writer.WriteElementString("sa_energy", m_sa_energy.ToString(CultureInfo.InvariantCulture));
				writer.WriteElementString("sa_decay", m_sa_decay.ToString("R", CultureInfo.InvariantCulture));
				writer.WriteElementString("sa_drift", m_sa_drift.ToString(CultureInfo.InvariantCulture));
				writer.WriteEndElement();
			}
			return text.ToString();
		}
		/// <summary>
		/// Reads settings written by Serialize. Values missing from the text keep their current value;
		/// the mutation, coupling and coalescence lists are replaced by those in the text.
		/// </summary>
		public void Deserialize(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			XmlNode node = doc.DocumentElement;

			int solver = (int)m_solver;
			ParseXmlInteger(node, "solver", ref solver);
			m_solver = (GP_SolverType)solver;
			ParseXmlDouble(node, "target", ref m_target);
			ParseXmlDouble(node, "threshold", ref m_threshold);
			int use_runtime = m_use_runtime ? 1 : 0;
			ParseXmlInteger(node, "use_runtime", ref use_runtime);
			m_use_runtime = use_runtime != 0;
			XmlNode runtime = node.SelectSingleNode("runtime");
			long ticks;
			if (runtime != null && long.TryParse(runtime.InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks))
				m_runtime = new TimeSpan(ticks);

			ParseXmlInteger(node, "ga_fruitless", ref m_ga_fruitless);
			ParseXmlInteger(node, "ga_initial_size", ref m_ga_initial_size);
			ParseXmlInteger(node, "ga_initial_boost", ref m_ga_initial_boost);
			ParseXmlInteger(node, "ga_minimum_size", ref m_ga_minimum_size);
			ParseXmlInteger(node, "ga_maintain", ref m_ga_maintain);
			ParseXmlInteger(node, "ga_inbreeding", ref m_ga_inbreeding);

			m_ga_mutations.Clear();
			foreach (XmlNode child in node.SelectNodes("mutation"))
			{
				GP_Mutation mutation = new GP_Mutation();
				mutation.Deserialize(child);
				m_ga_mutations.Add(mutation);
			}
			m_ga_coupling.Clear();
			foreach (XmlNode child in node.SelectNodes("coupling"))
			{
				IGP_Coupling coupling = CreateStrategy(child.InnerText) as IGP_Coupling;
				if (coupling != null) m_ga_coupling.Add(coupling);
			}
			m_ga_coalescence.Clear();
			foreach (XmlNode child in node.SelectNodes("coalescence"))
			{
				IGP_Coalescence coalescence = CreateStrategy(child.InnerText) as IGP_Coalescence;
				if (coalescence != null) m_ga_coalescence.Add(coalescence);
			}

			ParseXmlInteger(node, "sa_energy", ref m_sa_energy);
			ParseXmlDouble(node, "sa_decay", ref m_sa_decay);
			ParseXmlInteger(node, "sa_drift", ref m_sa_drift);
		}

		private static object CreateStrategy(string typeName)
		{
			Type type = typeof(GP_SolverSettings).Assembly.GetType(typeName.Trim(), false);
			if (type == null || type.IsAbstract) return null;
			if (type.GetConstructor(Type.EmptyTypes) == null) return null;
			return Activator.CreateInstance(type);
		}

		/// <summary>
		/// Reads the integer held by the child element of the given name; leaves value as it is when
		/// the element is missing or not an integer.
		/// </summary>
		public static bool ParseXmlInteger(XmlNode node, string name, ref int value)
		{
			XmlNode child = node.SelectSingleNode(name);
			if (child == null) return false;
			int result;
			if (!int.TryParse(child.InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out result)) return false;
			value = result;
			return true;
		}
		private static bool ParseXmlDouble(XmlNode node, string name, ref double value)
		{
			XmlNode child = node.SelectSingleNode(name);
			if (child == null) return false;
			double result;
			if (!double.TryParse(child.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out result)) return false;
			value = result;
			return true;
		}
		#endregion
	}
}
