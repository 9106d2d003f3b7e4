/*
 * Models a directed graph of named vertices and orders them by dependency. Each edge is stored
 * twice, in the source's outEdges and the destination's inEdges, so both directions can be walked.
 * DependencyResolve visits dependencies by weight, so weights should be calculated first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALRELIN.Tapioca.Utilities {
public class Edge {
 	public  Vertex destination = null;
 	public  Vertex source=null;

 	public Edge(Vertex s,Vertex d){
		source=s;
		destination=d;
	}
 }

public class Vertex{

  public string name;
  public LinkedList<Edge> outEdges;
  public LinkedList<Edge> inEdges;
  public int inDegree;
	//степень вершины, - количество входящих дуг плюс количество исходящих дуг
  public int degree;

  public int weight;
  public int myWeight;
  private Boolean weightIsCalculated = false;

/// <summary>
/// The first call sets weight to myWeight plus each out-neighbour's weight, and later calls return
/// the cached value. A shared descendant counts once per path: with A→B, A→C, B→D, C→D and every
/// myWeight 1, D=1, B=2, C=2, A=5.
/// </summary>
internal int CalculateWeight()
	{
		if (weightIsCalculated)
		{
			return weight;
		}

	    weight = myWeight;
	
			foreach (Edge curEdge in outEdges)
    	{
       	weight+=curEdge.destination.CalculateWeight();
    	}
		
		weightIsCalculated = true;

		return weight;
	}

 public Vertex(string nm)
 {
	name=nm;
	outEdges = new LinkedList<Edge>();
	inEdges=new LinkedList<Edge>();
	inDegree=0;
	degree=0;
 }


}//Vertex


public class Graph
	{
		private List<Vertex> vertexCollect;
		public List<Vertex> VertexCollect
		{
			get { return vertexCollect; }
			set { vertexCollect = value; }
		}

		public Graph()
		{
			vertexCollect = new List<Vertex>();
		}

		public List<Vertex> vertices()
		{
			return vertexCollect;
		}

		public void addVertex(Vertex v)
		{
			vertexCollect.Add(v);
		}

		/// <summary>
		/// Links every vertex named From to every vertex named To, so duplicate names yield several
		/// edges and an unknown name adds none.
		/// </summary>
		public void addEdge(string From, string To)
		{
			Edge connect = null;
		
			foreach (Vertex v in vertexCollect) 
			{
				if (v.name.Equals(From)) 
				{
					foreach (Vertex to in vertexCollect) 
					{
						if (to.name.Equals(To)) 
						{
							connect = new Edge(v, to);
							to.inEdges.AddLast(connect);
							v.outEdges.AddLast(connect);
						}
					}
				}
			}
		}

    	/// <summary>
    	/// Out-destinations come first, then in-sources, and a vertex appears once per connecting
    	/// edge.
    	/// </summary>
    	public virtual List<Vertex> adj(Vertex v) 
	{
		    List<Vertex> lstVertex = new List<Vertex>();

			foreach (Edge outEdge in v.outEdges) 
			{
				lstVertex.Add(outEdge.destination);
			}			

			foreach (Edge inEdge in v.inEdges) 
			{
				lstVertex.Add(inEdge.source);
			}


			return lstVertex;
		}

		public long size()
		{
			return vertexCollect.Count;
		}

		//topological sort

	    public void DependencyResolve(Vertex currentVertex, ref List<Vertex> resolved, ref List<Vertex> unresolved, bool shouldSort) 
	    {
			// Depth-first post-order: unresolved holds the current path, and a vertex enters
			// resolved only after all its destinations. Meeting a vertex still on the path means a
			// cycle and throws.
			unresolved.Add(currentVertex);

	    	// Heavier destinations are visited first, and equal weights keep the outEdges order.
	    	var destinations = currentVertex.outEdges.Select(v => v.destination).OrderByDescending(v => v.weight).ToList();
	    	foreach (Vertex depend in destinations) 
			{
				if (!resolved.Contains(depend)) 
				{
					if (unresolved.Contains(depend)) 
					{
						throw new XbrlException("Обнаружена циклическая зависимость: " + currentVertex.name + " --> " + depend.name);
                    }
					
						DependencyResolve(depend, ref resolved, ref unresolved, shouldSort);
				}
			}
			resolved.Add(currentVertex);
			unresolved.Remove(currentVertex);
		}
	/// <summary>
	/// Recomputes inDegree for every vertex from all out-edges, then queues those with no incoming
	/// edge, in vertex order.
	/// </summary>
	public Queue<Vertex> GetVerticesInDegreeZero() {
			foreach (Vertex colVertex in vertices()) 
			{
				colVertex.inDegree = 0;
			}

		foreach(Vertex colVertex in vertices()) 
		{
			foreach(Edge colEdge in colVertex.outEdges) 
			{
			  Vertex destVertex = colEdge.destination;
			  if (destVertex != null) 
				{
					destVertex.inDegree++;
				}
			}
		}

		var queue = new Queue<Vertex>();
		foreach (Vertex colVertex in vertices()) 
		{
			if (colVertex.inDegree == 0) 
			{
				queue.Enqueue(colVertex);
			}
		}
		return queue;
		}

	}

}
