CS = mcs -r:System.Configuration.Install -r:System.Windows.Forms -r:System.Drawing
RUN = PATH="$(CURDIR)/stubs:$$PATH"

all: bin/CustomActionWin.dll bin/Setup.exe

bin/CustomActionWin.dll: src/*.cs
	mkdir -p bin
	$(CS) -t:library -out:$@ src/*.cs

bin/Setup.exe: example/Setup.cs bin/CustomActionWin.dll
	$(CS) -r:bin/CustomActionWin.dll -out:$@ $<

bin/Tests.exe: tests/*.cs all
	$(CS) -r:bin/CustomActionWin.dll -r:bin/Setup.exe -out:$@ tests/*.cs

test: bin/Tests.exe
	$(RUN) xvfb-run -a mono bin/Tests.exe

run: all
	$(RUN) mono bin/Setup.exe $(if $(TARG),"$(TARG)")

.PHONY: all test run
