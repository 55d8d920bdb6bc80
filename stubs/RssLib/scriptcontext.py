# Plain stand-in of the host's Python script library module "scriptcontext", written from its
# callers (the Python plug-in binds these names when a script runs): the document the script works
# on, the id of the running script context and the handler of script errors.
doc = None
id = 1
errorhandler = None
